/*
 * Drives the home screen. Its commands either open a fixed external address through the process
 * helper or send a message on the shared messenger, for a new file, an opened file, a change of
 * view, the examples or the licence dialog, and leave the work to whoever receives it. Recent
 * files are rebuilt from the recent file provider on every read and split into favourites and
 * others. Toggling a favourite sends SaveFavoritesMessage, which this view model handles itself by
 * saving the list and renotifying. A chosen interface language is applied, written to the option
 * file and saved at once.
 */
using CommunityToolkit.Mvvm.Messaging;
using System;
using ScageBusinessLibrary;
using System.Collections.ObjectModel;
using System.Windows;
using Unity;
using Unity.Resolution;
using ScageBusinessLibrary.Options;
using System.Diagnostics.CodeAnalysis;
using SydeNo.Localisation;
using SydeNo.ViewModels;
using System.Linq;
using ViewModels.Messages;
using Providers.Options;
using Providers.Files;
using WPFLocalizeExtension.Engine;
using System.Collections.Generic;
using Providers;
using CommonServiceLocator;
using MonitoredUndo;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Common;
using System.Globalization;

namespace ViewModels.ViewModel.Home
{ 
    public class WelcomeViewModel : UndoableDataVm<IScageFile>, IWelcomeViewModel
    {
        private ICommand _goToSolnerexTrainingSessionWebSiteCommand;
        private ICommand _sendMailToSolnerexTrainingCommand;
        private ICommand _showKeysLicencesInformationCommand;

        /// <summary>
        /// The base receives no file context; this constructor builds the commands and the language
        /// list, and registers the favourites handler.
        /// </summary>
        public WelcomeViewModel() : base(null)
        {

            OpenCommand = new RelayCommand<string>(OpenFile);

            OpenFileCommand = new RelayCommand(
                                               () =>
                                               {
                                                   // Sends an empty path, unlike OpenCommand, which
                                                   // forwards the path given as the command parameter;
                                                   // the message receiver decides what an empty path
                                                   // means.
                                                   OpenFile("");
                                               });

            ShowCalculatorCommand = new RelayCommand(ShowCalculator);

            ShowAboutCommand = new RelayCommand(ShowAbout);

            ShowHelpCommand = new RelayCommand(ShowHelp);

            ShowExamplesCommand = new RelayCommand(ShowExamples);

            NewFileCommand = new RelayCommand(
                                              NewFile);

            ChangeFavorite = new RelayCommand<RecentFileViewModel>(
                                                                       ChangeRecentFileFavorite);

            GiveFeedbackCommand = new RelayCommand(() =>
            {
                // Opens a fixed feedback form address.
                Helpers.ProcessHelper.OpenFileOrUrl("https://forms.monday.com/forms/FEEDBACK_FORM_ID_PLACEHOLDER?r=euc1");
            });

            //Messages

            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Register<WelcomeViewModel, SaveFavoritesMessage>(this, (r, m) =>
            {
                // The recipient arrives as r, so the handler captures nothing. A
                // SaveFavoritesMessage, such as the one a RecentFileViewModel sends when its
                // favourite flag changes, makes this view model save the list.
                r.SaveFavorites();
            });


            // Items keep the order of AvailableLanguageCode, and their position is the index that
            // ProgramLanguageIndex reads and writes. Each item pairs the code with the culture's
            // native name, for example français for fr, passed through FirstCharToUpper.
            ProgramLanguageItems = new ObservableCollection<Tuple<string, string>>();
            for (var i = 0; i < ScageOptions.AvailableLanguageCode.Count; i++)
            {
                var languageCode = ScageOptions.AvailableLanguageCode[i];
                ProgramLanguageItems.Add(new Tuple<string, string>(languageCode, CultureInfo.GetCultureInfo(languageCode).NativeName.FirstCharToUpper()));
            }
        }

        /// <summary>
        /// Unity builds the view model through this constructor. Chaining to this() sets up the
        /// commands and languages before the wizard is stored. ShowKeysLicencesInformation needs
        /// that wizard, so only this path supports it.
        /// </summary>
        [InjectionConstructor]
        public WelcomeViewModel(IKeysLicencesInformationWizardViewModel licenceInformationWizard) : this()
        {
            KeysLicencesInformationWizardViewModel = licenceInformationWizard;
        }

        /// <summary>
        /// Each entry falls into one of the two lists according to its IsFavorite flag, and every
        /// read builds new wrappers from the provider's current entries.
        /// </summary>
        public IEnumerable<RecentFileViewModel> RecentFiles => RecentFilesList.Where(n => !n.IsFavorite);

        public IEnumerable<RecentFileViewModel> FavoritesRecentFiles => RecentFilesList.Where(n => n.IsFavorite);

        /// <summary>
        /// Enumerates the favourites again; when there are none, the section is collapsed.
        /// </summary>
        private bool HasFavorites => FavoritesRecentFiles != null && FavoritesRecentFiles.Any();

        public Visibility HasFavoritesVisibility => HasFavorites ? Visibility.Visible : Visibility.Collapsed;

        public RelayCommand<RecentFileViewModel> ChangeFavorite { get; private set; }

        /// <summary>
        /// Rebuilt on every read, so wrapper instances are never shared between two reads.
        /// </summary>
        private ObservableCollection<RecentFileViewModel> RecentFilesList => new(RecentFileListProvider.RecentFiles.Select(n => new RecentFileViewModel(n)).ToList());

        /// <summary>
        /// Looked up from the licence provider on each read; Refresh renotifies it so that a
        /// licence change shows up.
        /// </summary>
        public override bool IsEvaluationLicence => ServiceLocator.Current.GetInstance<SydeNo.Licence.ILicenceProvider>().IsEvaluation;

        public string LicenceInformation => ServiceLocator.Current.GetInstance<SydeNo.Licence.ILicenceProvider>().CustomerName;

        public ObservableCollection<Tuple<string, string>> ProgramLanguageItems { get; }

        public int ProgramLanguageIndex
        {
            get
            {
                // Linear search of the items for the current language code. It returns -1 when
                // that code is not among the available ones, which in a WPF selector means nothing
                // is selected.
                var currentLanguage = LocalizationProvider.GetCurrentLanguage();
                for (var i = 0; i < ProgramLanguageItems.Count; i++)
                {
                    if (ProgramLanguageItems[i].Item1 == currentLanguage)
                    {
                        return i;
                    }
                }
                return -1;
            }
            set
            {
                // value must be a valid index, 0 to Count - 1. The language is switched first,
                // then stored in the option file and saved to its DestPath on every set, even when
                // it is unchanged.
                LocalizationProvider.ChangeLanguageTo(ProgramLanguageItems[value].Item1);
                var op = ServiceLocator.Current.GetInstance<IOptionFile>();
                op.Language = ProgramLanguageItems[value].Item1;
                op.GetSerializerProxy().Serialize<ISerializerProxy<IOptionFile>, IOptionFile>(op.DestPath);
                OnPropertyChanged("ProgramLanguageIndex");
            }
        }

        
        public RelayCommand<string> OpenCommand { get; }
        public RelayCommand NewFileCommand { get; }
        public RelayCommand OpenFileCommand { get; }
        public RelayCommand ShowCalculatorCommand { get; }
        public RelayCommand ShowAboutCommand { get; }
        public RelayCommand ShowHelpCommand { get; }
        public RelayCommand ShowExamplesCommand { get; }
        public ICommand GoToSolnerexTrainingSessionWebSiteCommand
        {
            get
            {
                // Created on first read and reused afterwards; opens a fixed training agenda
                // address.
                _goToSolnerexTrainingSessionWebSiteCommand ??= new RelayCommand(() =>
                {
                    Helpers.ProcessHelper.OpenFileOrUrl("https://training.example/catalogue-de-formations/#agenda");
                });
                return _goToSolnerexTrainingSessionWebSiteCommand;
            }
        }

        public ICommand GiveFeedbackCommand { get;}

        public ICommand SendMailToSolnerexTrainingCommand
        {
            get
            {
                // Same lazy creation; opens a fixed mail address through the process helper.
                _sendMailToSolnerexTrainingCommand ??= new RelayCommand(() =>
                {
                    Helpers.ProcessHelper.OpenFileOrUrl("mailto:training@company.example");
                });
                return _sendMailToSolnerexTrainingCommand;
            }
        }

        private IKeysLicencesInformationWizardViewModel KeysLicencesInformationWizardViewModel { get; set; }

        public ICommand ShowKeysLicencesInformationCommand
        {
            get
            {
                // The command parameter is the owner window, which is passed on to the dialog.
                _showKeysLicencesInformationCommand ??= new RelayCommand<Window>((x) => ShowKeysLicencesInformation(x)) ;
                return _showKeysLicencesInformationCommand;
            }
        }

        public void ShowKeysLicencesInformation(Window window)
        {
            // The close callback is set only when none exists, so reopening the dialog keeps the
            // first one. On close it broadcasts a RefreshMessage, whatever the dialog result.
            if (KeysLicencesInformationWizardViewModel.CloseActionCallback == null)
            {
                KeysLicencesInformationWizardViewModel.CloseActionCallback = new Action<MessageBoxResult>(x =>
                {
                    ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new RefreshMessage());
                });
            }
            // The receiver of OnOpenDialogMessage opens the dialog, using the wizard, the owner
            // window and two flags.
            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new OnOpenDialogMessage(KeysLicencesInformationWizardViewModel, window, true, true));
        }

        /// <summary>
        /// Renotifies the list, language and licence properties so the view re-reads their live
        /// values.
        /// </summary>
        public override void Refresh()
        {
            OnPropertyChanged("RecentFiles");
            OnPropertyChanged("FavoritesRecentFiles");
            OnPropertyChanged("HasFavoritesVisibility");
            OnPropertyChanged("ProgramLanguageIndex");

            OnPropertyChanged("IsEvaluationLicence");
            OnPropertyChanged("LicenceInformation");
        }

        /// <summary>
        /// Handler for SaveFavoritesMessage: saves the provider's list, then renotifies the lists
        /// so that entries move between them.
        /// </summary>
        private void SaveFavorites()
        {
            RecentFileListProvider.Save();
            OnPropertyChanged("RecentFiles");
            OnPropertyChanged("FavoritesRecentFiles");
            OnPropertyChanged("HasFavoritesVisibility");
        }

        private void ChangeRecentFileFavorite(RecentFileViewModel obj)
        {
            // Setting IsFavorite sends SaveFavoritesMessage, and the messenger delivers it
            // synchronously. The save therefore runs during this line, and the three notices below
            // fire a second time.
            obj.IsFavorite = !obj.IsFavorite;
            OnPropertyChanged("RecentFiles");
            OnPropertyChanged("FavoritesRecentFiles");
            OnPropertyChanged("HasFavoritesVisibility");
        }

        private void NewFile()
        {
            // Each navigation method only sends a message; its receiver does the work.
            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new NewFileMessage());
        }

        private void OpenFile(string filePath)
        {
            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new OpenFileMessage(filePath));
        }

        private void ShowCalculator()
        {
            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new ChangeCurrentViewMessage(EnumView.Calculator));
        }

        private void ShowAbout()
        {
            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new ChangeCurrentViewMessage(EnumView.About));
        }

        private void ShowHelp()
        {
            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new ChangeCurrentViewMessage(EnumView.Help));
        }


        private void ShowExamples()
        {
            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new ShowExamplesMessage());
        }

        /// <summary>
        /// Wraps one RecentFileDesc for display. FileName and Image are fixed at construction,
        /// while the other properties read and write the description.
        /// </summary>
        public class RecentFileViewModel : ObservableObject, IRecentFile
        {
            private readonly RecentFileDesc _rf;
            public string FileName { get; }
            public string ProjectPath => _rf.ProjectPath;
            public string Image { get; }

            public bool IsFavorite
            {
                get => _rf.IsFavorite;
                set
                {
                    // The flag is written before SaveFavoritesMessage goes out, and the property
                    // notice comes last.
                    _rf.IsFavorite = value;
                    ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new SaveFavoritesMessage());
                    OnPropertyChanged("IsFavorite");
                }
            }

            public bool StillExists
            {
                get => _rf.StillExists;
                // Unlike IsFavorite, this setter raises no change notice.
                set => _rf.StillExists = value;
            }

            public RecentFileViewModel(RecentFileDesc rf)
            {
                _rf = rf;
                // Drops the directory and the extension; for example, a path ending in
                // \Work\wall1.ext gives wall1.
                FileName = System.IO.Path.GetFileNameWithoutExtension(ProjectPath);
                // Every entry shows the same fixed image resource.
                Image = "pack://application:,,,/Resources;component/Images/RetainingWall/wall.png";
            }
        }
    }

    /// <summary>
    /// Carries no data: its type alone tells WelcomeViewModel to save the recent file list.
    /// </summary>
    public class SaveFavoritesMessage
    {
        public SaveFavoritesMessage()
        {
        }
    }
}
