/*
 * Backs the footer, showing license details from an IProtectionProvider and a customer logo path
 * kept in the option file. The constructor installs a built-in provider with fixed values, and
 * SetProtectionProvider swaps it and re-raises the three license properties. The logo path is read
 * from and written to the IOptionFile resolved through the service locator on each access. A
 * successful pick in the file dialog goes through the same setter.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using Providers.Files;
using Resources;
using ScageBusinessLibrary.Options;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using ViewModels.Shared;

namespace ViewModels.ViewModel.Shared;

public class FooterViewModel : ObservableRecipient, IFooterViewModel
{
    private IProtectionProvider _protectionProvider;
    public FooterViewModel()
    {
        ChangeCustormerImageCommand = new RelayCommand(ChangeCustormerImage);
        SetProtectionProvider(new FakeProtectionProvider());

        OnPropertyChanged(nameof(CustomerImageUrl));
    }

    public void SetProtectionProvider(IProtectionProvider provider)
    {
        _protectionProvider = provider;

        OnPropertyChanged(nameof(LicenseNumber));
        OnPropertyChanged(nameof(CustomerName));
        OnPropertyChanged(nameof(ExpirationDate));
    }

    public RelayCommand ChangeCustormerImageCommand { get; }

    private void ChangeCustormerImage()
    {
        // Only files with a .png extension are offered. The filter label comes from the localized
        // Strings resources.
        var openFileDialog = new OpenFileDialog() { Filter = $"{Strings.PngImages} (*.png)|*.png" };

        // ShowDialog returns true only when the user confirms a file. Cancelling leaves the stored
        // path unchanged.
        if (openFileDialog.ShowDialog() == true)
        {
            CustomerImageUrl = openFileDialog.FileName;
        }
    }

    public string CustomerImageUrl
    {
        get
        {
            IOptionFile optionFile = ServiceLocator.Current.GetInstance<IOptionFile>();
            if (File.Exists(optionFile.CustomerImagePath))
            {
                return optionFile.CustomerImagePath;
            }
            else
            {
                // When the configured file does not exist, the logo falls back to
                // Images\empty_logo.png under the entry assembly's directory.
                return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\Images\\empty_logo.png";
            }

        }
        set
        {
            IOptionFile optionFile = ServiceLocator.Current.GetInstance<IOptionFile>();
            optionFile.CustomerImagePath = value;
            // Each assignment writes the whole option file to its DestPath at once, before the
            // change notification is raised.
            optionFile.GetSerializerProxy().Serialize<ISerializerProxy<IOptionFile>, IOptionFile>(optionFile.DestPath);
            OnPropertyChanged(nameof(CustomerImageUrl));
        }
    }

    public string LicenseNumber => _protectionProvider.LicenseNumber;

    public string CustomerName => _protectionProvider.CustomerName;

    /// <summary>
    /// Formatted as day/month/four-digit year with slashes under the invariant culture, so the text
    /// does not depend on the user's regional settings.
    /// </summary>
    public string ExpirationDate => _protectionProvider.ExpirationDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

    private class FakeProtectionProvider : IProtectionProvider
    {
        public string LicenseNumber => "123456789";
        /// <summary>
        /// Returns the current time on every read, so the displayed date is whenever ExpirationDate
        /// is read.
        /// </summary>
        public DateTime ExpirationDate => DateTime.Now;
        public string CustomerName => "CustomerName";
    }
}
