/*
 * Contract for the help view model, whose only member is a command taking a string parameter for
 * the HTML page.
 */
using CommunityToolkit.Mvvm.Input;
using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.ViewModel.SteelSections;

namespace ViewModels.ViewModel.Shared
{
   public interface IHelpViewModel : IViewModelBased, IUndoableDataVm<IScageFile>
   {
      RelayCommand<string> ShowHtmlPage { get; }
   }
}
