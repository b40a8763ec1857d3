/*
 * Backs an about screen by exposing the running application's product version and the licensed
 * customer name, along with two commands that open a link through ProcessHelper. GoToCommand opens
 * whatever string the view passes as its parameter, while the website command picks its link from
 * the current localization culture. Refresh re-raises change notifications for the version and
 * licence properties so that bound views read them again.
 */
using System.Diagnostics;
using System.Reflection;
using System.Windows.Input;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using ScageBusinessLibrary;
using SydeNo.Licence;
using SydeNo.ViewModels;
using ViewModels.Helpers;
using WPFLocalizeExtension.Engine;

namespace ViewModels.ViewModel.About;
public class AboutViewModel : UndoableDataVm<IScageFile>, IAboutViewModel
{
    public AboutViewModel(IScageFile context) : base(context)
    {
        // The command parameter is forwarded unchanged, so the view must supply the full path or
        // address to open.
        GoToCommand = new RelayCommand<string>(param =>
        {
            GoTo(param);
        });
    }

    public override void Refresh()
    {
        base.Refresh();
        OnPropertyChanged(nameof(Version));
        OnPropertyChanged(nameof(LicenceInformation));
    }

    private ICommand? _goToSolnerexWebsiteCommand;

    public ICommand? GoToSolnerexWebsiteCommand
    {
        get
        {
            {
                // The command is created on the first read and cached, so every later read returns
                // the same instance.
                if (_goToSolnerexWebsiteCommand == null)
                {
                    _goToSolnerexWebsiteCommand = new RelayCommand(GoToSolnerexWebsite);
                }

                return _goToSolnerexWebsiteCommand;
            }
        }
    }

    public ICommand? GoToCommand { get; }

    private void GoTo(string param)
    {
        ProcessHelper.OpenFileOrUrl(param);
    }

    private void GoToSolnerexWebsite()
    {
        // The branch depends on the two-letter ISO language of the localization dictionary's
        // current culture, so any French culture, such as fr-CA, takes the first path.
        if (LocalizeDictionary.Instance.Culture.TwoLetterISOLanguageName == "fr")
        {
            ProcessHelper.OpenFileOrUrl("https://vendor.example/");
        }
        else
        {
            ProcessHelper.OpenFileOrUrl("https://vendor.example/");
        }
    }

    /// <summary>
    /// Reads the product version of the entry executable's file, so it reflects the running
    /// application rather than this library; empty when the entry assembly has no file location.
    /// </summary>
    public string Version => string.IsNullOrEmpty(Assembly.GetEntryAssembly()?.Location) ? string.Empty : FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly()!.Location).ProductVersion!;

    /// <summary>
    /// Resolved through the service locator on every read, so it reflects whichever licence
    /// provider is registered at that moment.
    /// </summary>
    public string LicenceInformation => ServiceLocator.Current.GetInstance<ILicenceProvider>().CustomerName;
}
