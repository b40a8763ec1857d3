/*
 * Edits one phase source in a WPF view: where its results come from (the source type), the SLS and
 * ULS result files, the limit state, the wall choice, the reference level and the pile spacing.
 * Most setters write straight into the shared IPhaseSource, rebuild InfosProvider through
 * PhasageInfosProvider.GetProvider, call ReloadPhasesList to extract phases and set ErrorMessage,
 * then broadcast PhaseSourceChangedMessage through the messenger from the service locator.
 * Visibility flags are computed on read from PhaseSource and the project's section type. Refresh
 * validates both length fields and raises change notifications for the bound properties. File
 * checks fall back to the project folder and may rewrite the stored path.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Common.Exceptions;
using Microsoft.Win32;
using Providers;
using Providers.DataFormater;
using Resources;
using ScageBusinessLibrary.Phasage;
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ViewModels.Messages;
using ViewModels.Shared;
using ScageBusinessLibrary;
using ScageBusinessLibrary.GenericProviders;
using ScageBusinessLibrary.Options;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using SydeNo.Localisation;
using UnitsNet;
using SydeNo.ObservableObjects;
using ScageBusinessLibrary.CalcParameters;
using System.Windows;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;

namespace ViewModels.ViewModel.PhasesEnvelopes
{
    public class PhaseSourceViewModel : UndoableDataVm<IScageFile>, IPhaseSourceViewModel
    {
        /// <summary>
        /// Set only through the out parameter of ExtractPhases in ReloadPhasesList, so it stays
        /// false until a reload succeeds; when true, ShowRefLevel hides the reference level.
        /// </summary>
        private bool _isDepth;

        #region View properties



        public IPhaseSource PhaseSource { get; }

        /// <summary>
        /// An empty string means no error. ErrorMessageVisibility compares against string.Empty, so
        /// clearing must assign string.Empty and not null, or the error area would stay visible.
        /// </summary>
        public string ErrorMessage { get; private set; } = string.Empty;

        /// <summary>
        /// Rectangular sections offer two source types and circular ones three (Foxta only for
        /// circular). These lists are private and reach the view only through SourceList.
        /// </summary>
        ObservableCollection<EnumPhaseSourceType> RectangularSourceList { get; } = new()
        {
            EnumPhaseSourceType.Krea,
            EnumPhaseSourceType.Excel
        };

        ObservableCollection<EnumPhaseSourceType> CircularSourceList { get; } = new()
        {
            EnumPhaseSourceType.Krea,
            EnumPhaseSourceType.Foxta,
            EnumPhaseSourceType.Excel
        };

        public List<EnumWallChoice> WallChoiceList { get; } = new()
        {
            EnumWallChoice.Wall1,
            EnumWallChoice.Wall2
        };

        public ObservableCollection<EnumLimitState> LimitStates { get; } = new()
        {
            EnumLimitState.Uls,
            EnumLimitState.Sls,
            EnumLimitState.Sls_Uls
        };


        /// <summary>
        /// Both validators read the current PhaseSource value each time they run, so they need no
        /// syncing when the source changes.
        /// </summary>
        private readonly IValidatableProperty<Length> _refLevelValidatable;
        private readonly IValidatableProperty<Length> _pileSpacingValidatable;
        public Visibility ErrorMessageVisibility => ErrorMessage == string.Empty
            ? Visibility.Collapsed
            : Visibility.Visible;

        /// <summary>
        /// May be null, which makes ReloadPhasesList report an error and hides the double-wall
        /// selector. It is replaced after every change that affects how phases are read.
        /// </summary>
        public IPhasagesInfosProvider? InfosProvider { get; private set; }


        #endregion 

        #region Private properties

        /// <summary>
        /// May be null. SelectedSource checks for that, but SourceList, ShowPileSpacing,
        /// ReloadPhasesList and ReloadResultsAfterWallChange dereference it directly, so they need
        /// a current project.
        /// </summary>
        private IScageProject? Project => _context.ProjectCaseManager.CurrentCase.ScageProject;

        protected IProjectInfos ProjectInfos => _context.ProjectInfos;

        #endregion Private properties

        #region Commands

        public ICommand SelectFileCommand { get; }
        public ICommand SelectUlsFileCommand { get; }

        #endregion Commands

        #region ViewModel creation
        /// <summary>
        /// InfosProvider is built before anything else so the first reload and the visibility flags
        /// reflect the incoming source. Both observable properties are handed _disposableGroup from
        /// the base class.
        /// </summary>
        public PhaseSourceViewModel(IPhaseSource phaseSource, IScageFile context) : base(context)
        {
            PhaseSource = phaseSource;

            InfosProvider = PhasageInfosProvider.GetProvider(PhaseSource);

            SelectFileCommand = new RelayCommand(SelectFile);
            SelectUlsFileCommand = new RelayCommand(SelectUlsFile);

            // An unset reference level is validated as zero.
            _refLevelValidatable = new ValidatableProperty<Length>(() => PhaseSource.ExcelRefLevel ?? Length.Zero);
            // The rule's activation condition always returns true, so the reference level is
            // checked even when ShowRefLevel hides it.
            _refLevelValidatable.Validations.Add(new LengthMandatoryRule(
                () => string.Format(LocalizationProvider.Get(nameof(Strings.IsNeededErrorMessage)),
                    LocalizationProvider.Get(nameof(Strings.ReferenceLevel_))),
                () => true));

            // After a change, the provider is recreated and the phases are reloaded before others
            // are notified, so listeners see the new phase list.
            // A level not set shows as 0 in centimetres, which differs from a typed 0 m or 0 ft, so that typing 0 sets it.
            RefLevel = ObservablePropertyFactory.CreateObservableProperty(
                () => PhaseSource.ExcelRefLevel ?? Length.FromCentimeters(0),
                x => PhaseSource.ExcelRefLevel = x,
                () =>
                {
                    // When the reference level changes, we need to recreate the phase provider
                    InfosProvider = PhasageInfosProvider.GetProvider(PhaseSource);
                    ReloadPhasesList();
                    ServiceLocator.Current.GetInstance<IMessenger>().Send(new PhaseSourceChangedMessage());
                }, () => _refLevelValidatable, _disposableGroup);

            _pileSpacingValidatable = new ValidatableProperty<Length>(
                () => PhaseSource.PileSpacing);
            // Both pile spacing rules are active only while ShowPileSpacing is true, so a
            // rectangular section or a Foxta source never reports a spacing error.
            _pileSpacingValidatable.Validations.Add(new LengthMandatoryRule(
                () => string.Format(LocalizationProvider.Get(nameof(Strings.IsNeededErrorMessage)),
                    LocalizationProvider.Get(nameof(Strings.PileSpacing))),
                () => ShowPileSpacing));
            _pileSpacingValidatable.Validations.Add(new LengthIsAboveValueRule(() => Length.Zero, false,
                () => string.Format(LocalizationProvider.Get(nameof(Strings.IsGreaterThanZeroErrorMessage)),
                    LocalizationProvider.Get(nameof(Strings.PileSpacing))), () => ShowPileSpacing));

            // Unlike RefLevel, a spacing change only broadcasts the message; it neither rebuilds
            // InfosProvider nor reloads phases.
            PileSpacing = ObservablePropertyFactory.CreateObservableProperty(() => PhaseSource.PileSpacing,
                x => PhaseSource.PileSpacing = x,
                () =>
                {
                    ServiceLocator.Current.GetInstance<IMessenger>().Send(new PhaseSourceChangedMessage());
                }, () => _pileSpacingValidatable, _disposableGroup);
        }

        #endregion ViewModel creation

        #region Visibilities for XAML

        public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;
        /// <summary>
        /// Falls back to an empty string when the formatter has no unit for the system.
        /// </summary>
        public string LengthUnit => MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";

        public bool IsExcel => SelectedSource == EnumPhaseSourceType.Excel;
        public bool IsFoxta => SelectedSource == EnumPhaseSourceType.Foxta;
        public bool IsKrea => SelectedSource == EnumPhaseSourceType.Krea;
        public bool ShowDoubleWallSelector => InfosProvider != null // Excel file is not readable => Provider is null => ReSharper suggestion is wrong
                                                  && InfosProvider.IsDoubleWall
                                                  && PhaseSource.PhaseSourceType == EnumPhaseSourceType.Krea;
        public bool ShowCreationWizard => IsFoxta;
        public bool ShowExcelHelp => IsExcel;
        /// <summary>
        /// Example: with an Excel source whose last successful reload set _isDepth to true, the
        /// field stays hidden even though the source is Excel.
        /// </summary>
        public bool ShowRefLevel => SelectedSource == EnumPhaseSourceType.Excel && !_isDepth;
        public IObservableProperty<Length> RefLevel { get; set; }
        /// <summary>
        /// True for a circular section with an Excel or Krea source; a Foxta source or a
        /// rectangular section hides it.
        /// </summary>
        public bool ShowPileSpacing => Project!.CalculationParameters.SectionType == WallSectionType.Circular
                                       && PhaseSource.PhaseSourceType is EnumPhaseSourceType.Excel
                                           or EnumPhaseSourceType.Krea;

        public bool ShowCombination => PhaseSource.PhaseSourceType == EnumPhaseSourceType.Excel;
        public IObservableProperty<Length> PileSpacing { get; set; }
        public string InternalEffortFileName
        {
            // Only the file name is shown; no path gives an empty string.
            get { return !string.IsNullOrEmpty(PhaseSource.SlsSourceFile) ? Path.GetFileName(PhaseSource.SlsSourceFile) : ""; }
        }

        /// <summary>
        /// Foxta always shows the ULS file, Krea never does, and Excel shows it only for Uls or
        /// Sls_Uls. Together with ShowSlsFile, Excel with Uls shows both files, Sls_Uls only the
        /// ULS one and Sls only the SLS one.
        /// </summary>
        public bool ShowUlsFile => PhaseSource.PhaseSourceType == EnumPhaseSourceType.Foxta ||
            (PhaseSource.PhaseSourceType == EnumPhaseSourceType.Excel 
                && (PhaseSource.LimitState == EnumLimitState.Uls || PhaseSource.LimitState == EnumLimitState.Sls_Uls));

        public bool ShowSlsFile => PhaseSource.PhaseSourceType != EnumPhaseSourceType.Excel 
            || PhaseSource.LimitState == EnumLimitState.Uls
            || PhaseSource.LimitState == EnumLimitState.Sls;

        public bool ShowLabelSls => PhaseSource.PhaseSourceType != EnumPhaseSourceType.Krea;
        public bool ShowImportEnvelopesFromKrea => PhaseSource.PhaseSourceType == EnumPhaseSourceType.Krea;
        public int Number => PhaseSource.Number;

        /// <summary>
        /// The order is: store the path, rebuild the provider, reload phases (Excel only), then
        /// notify. Listeners therefore see the provider built from the new file. The displayed file
        /// name is refreshed by the caller, as SelectFile does.
        /// </summary>
        public string InternalEffortFile
        {
            get => PhaseSource.SlsSourceFile;
            set
            {
                PhaseSource.SlsSourceFile = value;
                InfosProvider = PhasageInfosProvider.GetProvider(PhaseSource);
                // If the phase source is Excel, we need to reload the phases list
                if (IsExcel)
                {
                    ReloadPhasesList();
                }
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new PhaseSourceChangedMessage());
            }
        }

        public string UlsInternalEffortFileName
        {
            get { return !string.IsNullOrEmpty(PhaseSource.UlsSourceFile) ? Path.GetFileName(PhaseSource.UlsSourceFile) : ""; }
        }
        /// <summary>
        /// Same sequence as InternalEffortFile, applied to the ULS file.
        /// </summary>
        public string UlsInternalEffortFile
        {
            get => PhaseSource.UlsSourceFile;
            set
            {
                PhaseSource.UlsSourceFile = value;
                InfosProvider = PhasageInfosProvider.GetProvider(PhaseSource);
                // If the phase source is Excel, we need to reload the phases list
                if (IsExcel)
                {
                    ReloadPhasesList();
                }
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new PhaseSourceChangedMessage());
            }
        }

        /// <summary>
        /// Assigning the current value returns early, so no message is sent and no results reload.
        /// Otherwise the change message goes out before results are reloaded.
        /// </summary>
        public EnumWallChoice SelectedWallChoice
        {
            get => PhaseSource.KreaWallChoice;
            set
            {
                if (PhaseSource.KreaWallChoice == value)
                    return;

                PhaseSource.KreaWallChoice = value;
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new PhaseSourceChangedMessage());
                ReloadResultsAfterWallChange();
            }
        }

        /// <summary>
        /// LoadsResults reports problems through its out string. When that text equals the
        /// localized CannotOpen3DProject string it becomes a warning dialog, and any other
        /// non-empty text becomes an error dialog. DataChangedMessage is sent in every case, even
        /// after an error.
        /// </summary>
        private void ReloadResultsAfterWallChange()
        {
            LoadsResultsService.LoadsResults(Project!, out string messageOdb);
            if (!string.IsNullOrEmpty(messageOdb))
            {
                if (messageOdb == LocalizationProvider.Get(nameof(Strings.CannotOpen3DProject)))
                {
                    ServiceLocator.Current.GetInstance<IMessenger>().Send(new OnWarningDialogMessage(messageOdb));
                }
                else
                {
                    ServiceLocator.Current.GetInstance<IMessenger>().Send(new OnErrorDialogMessage(messageOdb));
                }
            }
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1ShiftedCurves));
        }

        /// <summary>
        /// Recomputed on each read from the section type, so Refresh must raise its change for the
        /// view to switch lists.
        /// </summary>
        public ObservableCollection<EnumPhaseSourceType> SourceList => Project!.CalculationParameters.SectionType == WallSectionType.Circular
            ? CircularSourceList
            : RectangularSourceList;

        /// <summary>
        /// Without a Phasage, the getter reports Krea whatever is stored and the setter ignores the
        /// new value.
        /// </summary>
        public EnumPhaseSourceType SelectedSource
        {
            get => Project?.Phasage != null
                ? PhaseSource.PhaseSourceType
                : EnumPhaseSourceType.Krea;
            set
            {
                if (Project?.Phasage == null)
                    return;

                // There is no equality check here, so re-selecting the same type still rebuilds
                // the provider and reloads phases.
                PhaseSource.PhaseSourceType = value;
                InfosProvider = PhasageInfosProvider.GetProvider(PhaseSource);
                ReloadPhasesList();
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new PhaseSourceChangedMessage());
            }
        }

        /// <summary>
        /// Only stores the flag and broadcasts; the provider and phases are left as they are.
        /// </summary>
        public bool ImportEnvelopesFromKrea
        {
            get => PhaseSource.ImportEnvelopesFromKrea;
            set
            {
                PhaseSource.ImportEnvelopesFromKrea = value;
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new PhaseSourceChangedMessage());
            }
        }

        /// <summary>
        /// Assigning the current value returns early, skipping the provider rebuild and reload.
        /// </summary>
        public EnumLimitState SelectedLimitState
        {
            get => PhaseSource.LimitState;

            set
            {
                if (PhaseSource.LimitState == value)
                    return;
                PhaseSource.LimitState = value;
                InfosProvider = PhasageInfosProvider.GetProvider(PhaseSource);
                
                ReloadPhasesList();
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new PhaseSourceChangedMessage());
            }
        }

        /// <summary>
        /// Returns the extracted phases, or null with ErrorMessage set. There are three failure
        /// cases: no provider; Uls or Sls with a missing SLS file; or a non-Krea source with Uls or
        /// Sls_Uls and a missing ULS file. Example: Krea with Sls_Uls checks neither file, so only
        /// a null provider fails. The existence checks may rewrite stored paths as a side effect.
        /// </summary>
        public List<IPhase>? ReloadPhasesList()
        {
            try
            {
                if (InfosProvider == null
                    || (((PhaseSource.LimitState == EnumLimitState.Uls) || (PhaseSource.LimitState == EnumLimitState.Sls))
                        && !FileExistsAbsoluteOrLocally(InternalEffortFile, true))
                    || ((PhaseSource.PhaseSourceType != EnumPhaseSourceType.Krea)
                        && ((PhaseSource.LimitState == EnumLimitState.Sls_Uls) || (PhaseSource.LimitState == EnumLimitState.Uls))
                        && !FileExistsAbsoluteOrLocally(UlsInternalEffortFile, false)))
                {
                    // A null provider while the Krea file does exist means the file could not be
                    // read, which gets its own message; every other failure reads as results not
                    // found.
                    var isKreaFile = InfosProvider == null
                        && PhaseSource.PhaseSourceType == EnumPhaseSourceType.Krea
                        && FileExistsAbsoluteOrLocally(InternalEffortFile, true);
                    ErrorMessage = LocalizationProvider.Get(isKreaFile
                            ? nameof(Strings.ErrorKreaFileUnreadable)
                            : nameof(Strings.ErrorResultNotFound));
                    OnPropertyChanged(nameof(ErrorMessage));
                    OnPropertyChanged(nameof(ErrorMessageVisibility));
                    return null;
                }

                ErrorMessage = string.Empty;
                OnPropertyChanged(nameof(ErrorMessage));
                OnPropertyChanged(nameof(ErrorMessageVisibility));
                // ExtractPhases also sets _isDepth, which ShowRefLevel reads, so the reference
                // level's visibility is only current after a successful reload. ErrorMessage is
                // cleared here and its change notifications are raised, so the view drops the old
                // message at once.
                return InfosProvider.ExtractPhases(Project!.Phasage!, out _isDepth).ToList();
            }
            catch (FileProviderException e)
            {
                // The localization key is the exception type's enum name, so each type shows its
                // own text.
                ErrorMessage = LocalizationProvider.Get(e.ExceptionType.ToString());
                OnPropertyChanged(nameof(ErrorMessage));
                OnPropertyChanged(nameof(ErrorMessageVisibility));
                return null;
            }
        }

        /// <summary>
        /// Action on SelectUlsFile button
        /// </summary>
        private void SelectUlsFile()
        {
            // The file filter depends on the selected source type and is prefixed with the
            // localized label.
            var filter = ScageBusinessLibrary.Phasage.PhaseSource.GetFilter(SelectedSource);
            var dialog = new OpenFileDialog { Filter = Strings.InternalEffortFile + @" " + filter };
            // The dialog opens in the current file's folder. If the file was found only in the
            // project folder, the check has already rewritten UlsSourceFile, so the directory is
            // taken from the updated path.
            if (FileExistsAbsoluteOrLocally(UlsInternalEffortFile, false))
            {
                var path = Path.GetDirectoryName(UlsInternalEffortFile);
                if (path != null)
                    dialog.InitialDirectory = path;
            }

            // ShowDialog returns a nullable bool, and only true assigns the file. A cancel keeps
            // the old file, while assigning goes through the setter, which reloads and notifies.
            if (dialog.ShowDialog() == true)
            {
                UlsInternalEffortFile = dialog.FileName;
            }
            // Raised even after a cancel, since the existence check above may have changed the
            // stored path.
            OnPropertyChanged(nameof(UlsInternalEffortFileName)); 
        }

        /// <summary>
        /// Action on SelectFile button
        /// </summary>
        private void SelectFile()
        {
            // Same flow as SelectUlsFile, applied to the SLS file.
            var filter = ScageBusinessLibrary.Phasage.PhaseSource.GetFilter(SelectedSource);
            var dialog = new OpenFileDialog { Filter = Strings.InternalEffortFile + @" " + filter };
            if (FileExistsAbsoluteOrLocally(InternalEffortFile, true))
            {
                var path = Path.GetDirectoryName(InternalEffortFile);
                if (path != null)
                    dialog.InitialDirectory = path;
            }

            if (dialog.ShowDialog() == true)
            {
                InternalEffortFile = dialog.FileName;
            }
            OnPropertyChanged(nameof(InternalEffortFileName));
        }

        /// <summary>
        /// Tries the path as stored first, then a file with the same name in the project file's
        /// folder. When only the second exists, it is written back to the SLS or ULS path according
        /// to isMainFile. Example: a stored path old/r.xlsx that is missing, with the project at
        /// proj/p.scg and proj/r.xlsx present, sets that source path to proj/r.xlsx. No change
        /// message is sent for this rewrite.
        /// </summary>
        private bool FileExistsAbsoluteOrLocally(string file, bool isMainFile)
        {
            if (File.Exists(file))
                return true;
            // An unsaved project has no folder to fall back on, so a missing file simply counts as
            // absent.
            if (string.IsNullOrEmpty(ProjectInfos.ProjectFilePath))
                return false;
            var path = Path.GetDirectoryName(ProjectInfos.ProjectFilePath);
            var fileName = Path.GetFileName(file);

            var nPath = Path.Combine(path!, fileName);
            if (File.Exists(nPath))
            {
                if (isMainFile)
                {
                    PhaseSource.SlsSourceFile = nPath;
                }
                else
                {
                    PhaseSource.UlsSourceFile = nPath;
                }
                
                return true;
            }
            return false;
        }

        #endregion

        #region Interface implementation

        /// <summary>
        /// Validation runs before the notifications, so bound error states reflect current values.
        /// Refresh neither rebuilds InfosProvider nor reloads phases, so ErrorMessage keeps the
        /// result of the last reload.
        /// </summary>
        public override void Refresh()
        {
            _refLevelValidatable.Validate();
            _pileSpacingValidatable.Validate();

            OnPropertyChanged(nameof(InternalEffortFileName));
            OnPropertyChanged(nameof(UlsInternalEffortFileName));
            OnPropertyChanged(nameof(InternalEffortFile));
            OnPropertyChanged(nameof(UlsInternalEffortFile));
            OnPropertyChanged(nameof(ErrorMessage));
            OnPropertyChanged(nameof(ErrorMessageVisibility));
            OnPropertyChanged(nameof(SourceList));
            OnPropertyChanged(nameof(SelectedSource));
            OnPropertyChanged(nameof(Number));
            OnPropertyChanged(nameof(ShowRefLevel));
            OnPropertyChanged(nameof(RefLevel));
            OnPropertyChanged(nameof(ShowCreationWizard));
            OnPropertyChanged(nameof(ShowExcelHelp));
            OnPropertyChanged(nameof(ShowDoubleWallSelector));
            OnPropertyChanged(nameof(SelectedWallChoice));
            OnPropertyChanged(nameof(ShowUlsFile));
            OnPropertyChanged(nameof(ShowSlsFile));
            OnPropertyChanged(nameof(ShowLabelSls));
            OnPropertyChanged(nameof(LimitStates));
            OnPropertyChanged(nameof(SelectedLimitState));
            OnPropertyChanged(nameof(PileSpacing));
            OnPropertyChanged(nameof(ShowPileSpacing));
            OnPropertyChanged(nameof(ShowCombination));
            OnPropertyChanged(nameof(ImportEnvelopesFromKrea));
            OnPropertyChanged(nameof(ShowImportEnvelopesFromKrea));
            OnPropertyChanged(nameof(IsExcel));
            OnPropertyChanged(nameof(IsFoxta));
            OnPropertyChanged(nameof(IsKrea));
            OnPropertyChanged(nameof(LengthUnit));
            OnPropertyChanged(nameof(UnitSystem));
        }

        #endregion Interface implementation
    }
}
