/*
 * Declares a dialog that lists the licence keys and tracks the selected one, with text fields
 * describing it, an error flag, and commands to refresh the list, send the information by email,
 * open the licence manager and visit the licence FAQ.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using SydeNo.Licence;
using ViewModels.Shared;

namespace ViewModels.ViewModel.Home;

/// <summary>
/// Dialog that lists the licence keys and lets the user pick one.
/// </summary>
public interface IKeysLicencesInformationWizardViewModel : IHandleWindow
{
    ObservableCollection<ILicence> LicenceKeys { get; }
    ILicence SelectedLicenceKey { get; set; }
    string LicenceInformation { get; }
    string KeyId { get; }
    string HostedOnMachine { get; }
    string ExpirationDate { get; }
    bool HasErrors { get; }
    ICommand RefreshLicenceKeysCommand { get; }
    ICommand SendInformationByEmailCommand { get; }
    ICommand OpenLicenceManagerSolnerexCommand { get; }
    ICommand VisitFAQLicensesCommand { get; }
}
