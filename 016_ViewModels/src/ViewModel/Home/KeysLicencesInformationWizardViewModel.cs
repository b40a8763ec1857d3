/*
 * Shows the licence keys held by the licence provider in a close-only dialog, with the selected
 * key's customer, key id, host and expiry. Load fills the list from the provider and asks it to
 * refresh only when it holds no licences yet. The refresh command always reloads, and on error it
 * empties the list, logs out and clears the selection. Choosing a key logs in with it and saves
 * its key id to the option file. Each path that changes state ends with Refresh, which re-raises
 * notifications for the list, the selection, the detail strings, HasErrors and two commands.
 */
using System.IO;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using SydeNo.Licence;
using SydeNo.Localisation;
using SydeNo.ViewModels;
using ViewModels.Helpers;
using ViewModels.Shared;
using Providers.Files;
namespace ViewModels.ViewModel.Home;

public class KeysLicencesInformationWizardViewModel : UndoRedoVm, IKeysLicencesInformationWizardViewModel
{
    private ILicence _selectedLicenceKey;
    public ObservableCollection<ILicence> LicenceKeys { get; private set; }

    public ILicence SelectedLicenceKey
    {
        get => _selectedLicenceKey;
        set
        {
            // LogIn receives the new value even when it is null; only a non-null selection is
            // written to the option file.
            var licenceProvider = ServiceLocator.Current.GetInstance<ILicenceProvider>();
            _selectedLicenceKey = value;
            licenceProvider.LogIn(value);
            if (_selectedLicenceKey is not null)
            {
                var optionFile = ServiceLocator.Current.GetInstance<IOptionFile>();
                optionFile.SelectedKey = _selectedLicenceKey.KeyId;
                // Writes the option file to its DestPath so the chosen key id is stored there.
                optionFile.GetSerializerProxy().Serialize<ISerializerProxy<IOptionFile>, IOptionFile>(optionFile.DestPath);
            }

            // Without this, the detail strings below would keep showing the previous key.
            Refresh();
        }
    }

    /// <summary>
    /// Each detail string shows a dash while nothing is selected.
    /// </summary>
    public string LicenceInformation => SelectedLicenceKey is null ? "-" : SelectedLicenceKey.CustomerName;
    public string KeyId => SelectedLicenceKey is null ? "-" : SelectedLicenceKey.KeyId;
    public string HostedOnMachine => SelectedLicenceKey is null ? "-" : SelectedLicenceKey?.HostName;

    /// <summary>
    /// A key without an expiration date also shows a dash; ToShortDateString follows the current
    /// culture.
    /// </summary>
    public string ExpirationDate => SelectedLicenceKey is null || !SelectedLicenceKey.HasExpirationDate
        ? "-"
        : SelectedLicenceKey?.ExpirationDate.ToShortDateString();

    /// <summary>
    /// True when the last provider refresh returned a non-empty error string.
    /// </summary>
    public bool HasErrors { get; private set; }

    private ICommand? _refreshLicenceKeysCommand;

    public ICommand RefreshLicenceKeysCommand =>
        _refreshLicenceKeysCommand ??= new RelayCommand(RefreshLicenceKeys);

    private ICommand? _sendInformationByEmailCommand;
    private ICommand? _openLicenceManagerSolnerexCommand;
    private ICommand? _visitFAQLicensesCommand;

    public ICommand SendInformationByEmailCommand =>
        _sendInformationByEmailCommand ??= new RelayCommand(SendInformationByEmail);

    public ICommand OpenLicenceManagerSolnerexCommand =>
        _openLicenceManagerSolnerexCommand ??= new RelayCommand(OpenLicenceManagerSolnerex);

    public ICommand VisitFAQLicensesCommand =>
        _visitFAQLicensesCommand ??= new RelayCommand(VisitFAQLicenses);

    public string Title => LocalizationProvider.Get("KeysLicencesInformation");

    public string OkText => LocalizationProvider.Get("Close");
    public bool OkEnabled => true;
    /// <summary>
    /// Yes, No and Cancel get empty texts; the only button declared below is OK, labelled Close.
    /// </summary>
    public string YesText => "";
    public string NoText => "";

    public string CancelText => "";

    public double Width => 600;
    public double MinWidth => 600;
    public double Height => 440;
    public double MinHeight => 440;
    public bool IsOpened { get; set; }


    public MessageBoxButton? MessageBoxButton => System.Windows.MessageBoxButton.OK;

    public Action<MessageBoxResult>? CloseActionCallback { get; set; }

    private void RefreshLicenceKeys()
    {
        var licenceProvider = ServiceLocator.Current.GetInstance<ILicenceProvider>();
        licenceProvider.RefreshLicences(out var outError);

        OnPropertyChanged(nameof(LicenceKeys));

        HasErrors = !string.IsNullOrEmpty(outError);

        if (!HasErrors)
        {
            LicenceKeys = new ObservableCollection<ILicence>(licenceProvider.Licences);
            // Assigns the field instead of the property, so the setter's LogIn and option-file
            // save do not run again; the provider's current licence becomes the selection.
            _selectedLicenceKey = licenceProvider.CurrentLicence;
            OnPropertyChanged(nameof(SelectedLicenceKey));
        }
        else
        {
            LicenceKeys = new ObservableCollection<ILicence>();
            // After an error the list is empty, the provider is logged out and nothing is
            // selected.
            licenceProvider.LogOut();
            _selectedLicenceKey = null;
        }

        Refresh();
    }

    private void SendInformationByEmail()
    {
        // Placeholders 0 to 3 take key id, host, expiration and customer. A missing resource gives
        // empty text, and with no selection the null arguments format as empty.
        string text = string.Format(
            LocalizationProvider.Get("LicenceKeysMailContent") ?? "",
            _selectedLicenceKey?.KeyId,
            _selectedLicenceKey?.HostName,
            _selectedLicenceKey?.ExpirationDate,
            _selectedLicenceKey?.CustomerName);
        // The details go to the clipboard before the support page opens, so the user can paste
        // them there.
        System.Windows.Clipboard.SetText(text);
        ProcessHelper.OpenFileOrUrl(
            "https://support.example/support-technique/");
    }

    private void OpenLicenceManagerSolnerex()
    {
        // Starts an executable in the LMT folder under the application's base directory.
        ProcessHelper.OpenFileOrUrl(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LMT","LM Solnerex.exe"));
    }

    private void VisitFAQLicenses()
    {
        ProcessHelper.OpenFileOrUrl(
            "https://support.example/support-technique/");
    }


    public ICommand CloseCommand { get; set; }

    /// <summary>
    /// If the provider already holds licences, they are shown as they are. If its refresh reports
    /// an error, LicenceKeys and the selection keep their earlier values.
    /// </summary>
    public void Load(Window window)
    {
        var licenceProvider = ServiceLocator.Current.GetInstance<ILicenceProvider>();
        if (licenceProvider.Licences is null || licenceProvider.Licences.Count == 0)
        {
            licenceProvider.RefreshLicences(out var outError);


            HasErrors = !string.IsNullOrEmpty(outError);

            if (!HasErrors)
            {
                LicenceKeys = new ObservableCollection<ILicence>(licenceProvider.Licences);
                // The field is set directly, as in RefreshLicenceKeys, so loading does not log in
                // again or rewrite the option file.
                _selectedLicenceKey = licenceProvider.CurrentLicence;
            }
        }
        else
        {
            LicenceKeys = new ObservableCollection<ILicence>(licenceProvider.Licences);
            _selectedLicenceKey = licenceProvider.CurrentLicence;
        }

        Refresh();
    }

    public override void Refresh()
    {
        // The base refresh runs before this class raises its own notifications.
        base.Refresh();

        OnPropertyChanged(nameof(LicenceKeys));
        OnPropertyChanged(nameof(SelectedLicenceKey));
        OnPropertyChanged(nameof(LicenceInformation));
        OnPropertyChanged(nameof(KeyId));
        OnPropertyChanged(nameof(HostedOnMachine));
        OnPropertyChanged(nameof(ExpirationDate));
        OnPropertyChanged(nameof(RefreshLicenceKeysCommand));
        OnPropertyChanged(nameof(SendInformationByEmailCommand));
        OnPropertyChanged(nameof(HasErrors));
    }
}
