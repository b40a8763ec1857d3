/*
 * Supplies fixed settings for the position codification help dialog. The title and close button
 * text are localized, the dialog offers only an OK button, the other button texts are empty, and
 * each size value is -1. Load does nothing with the window it receives.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows;
using System.Windows.Input;
using SydeNo.Localisation;
using ViewModels.Shared;

namespace ViewModels.ViewModel.Cage;

public class HelpCageViewModel : ObservableRecipient, IHandleWindow
{
    public string Title => LocalizationProvider.Get("PositionsCodification");
    public string OkText => LocalizationProvider.Get("Close");

    public bool OkEnabled => true;

    public string YesText => "";
    public string NoText => "";
    public string CancelText => "";

    public double Width => -1;

    public double MinWidth => -1;

    public double Height => -1;

    public double MinHeight => -1;

    public bool IsOpened { get; set; }
    public MessageBoxButton? MessageBoxButton => System.Windows.MessageBoxButton.OK;

    public ICommand CloseCommand { get; set; }
    public Action<MessageBoxResult> CloseActionCallback { get; set; }

    public void Load(Window window)
    {
    }
}
