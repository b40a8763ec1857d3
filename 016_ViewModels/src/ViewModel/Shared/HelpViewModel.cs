/*
 * Provides a command that opens a manual page by name through ProcessHelper.OpenManual. Any
 * exception from that call is logged with its message and stack trace rather than allowed to
 * escape the command. The view model has no file context, since null is passed to the base class.
 */
using System;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using ScageBusinessLibrary;
using SydeNo.Logging;
using SydeNo.ViewModels;
using Unity;
using ViewModels.Helpers;

namespace ViewModels.ViewModel.Shared;

public class HelpViewModel: UndoableDataVm<IScageFile>, IHelpViewModel
{
    public HelpViewModel() : base(null)
    {
        ShowHtmlPage = new RelayCommand<string>(page =>
            {
                try
                {
                    ProcessHelper.OpenManual(page);
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message+": "+e.StackTrace);
                }
            }
        );
    }

    public RelayCommand<string> ShowHtmlPage { get; }

    /// <summary>
    /// Constant true; nothing here makes it vary.
    /// </summary>
    public bool HasModule2 => true;
}
