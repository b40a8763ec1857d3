/*
 * Backs a fixed-size help dialog about concrete coefficients. The dialog has only an OK button,
 * labelled with the localized Close text. A command opens the manual at a page whose name comes
 * from localization, and every caption is looked up on each read.
 */
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SydeNo.Localisation;
using ViewModels.Helpers;
using ViewModels.Shared;

namespace ViewModels.ViewModel.Materials;

public class HelpConcreteCoefficientsViewModel : ObservableRecipient, IHandleWindow
{
    public HelpConcreteCoefficientsViewModel()
    {
        // The page name is a localization key's value, so the opened manual page follows the
        // active language's resources.
        OpenManualCommand = new RelayCommand(() =>
        {
            ProcessHelper.OpenManual(LocalizationProvider.Get("ConcreteCoefficientsHelpPage"));
        });
    }

    #region IHandleWindow

    public string Title => LocalizationProvider.Get("ConcreteCoefficientsHelpTitle");
    public string ManualLinkText => LocalizationProvider.Get("OpenInManual");
    public string OkText => LocalizationProvider.Get("Close");
    public bool OkEnabled => true;
    public string YesText => "";
    public string NoText => "";
    public string CancelText => "";

    /// <summary>
    /// Width equals MinWidth, and Height equals MinHeight, so the dialog opens at its smallest
    /// allowed size of 710 by 590.
    /// </summary>
    public double Width => 710;
    public double MinWidth => 710;

    public double Height => 590;
    public double MinHeight => 590;

    public bool IsOpened { get; set; }
    /// <summary>
    /// OK is the only button set, matching OkEnabled always being true.
    /// </summary>
    public MessageBoxButton? MessageBoxButton => System.Windows.MessageBoxButton.OK;
    public ICommand CloseCommand { get; set; }
    public Action<MessageBoxResult> CloseActionCallback { get; set; }

    public ICommand OpenManualCommand { get; }

    /// <summary>
    /// Nothing is prepared when the window loads.
    /// </summary>
    public void Load(Window window)
    {
    }

    #endregion
}
