/*
 * Backs a properties editor with two stores. Project fields (name, landmark, unit system, program
 * source, calculation section) live in the context's ProjectInfos and are changed through
 * StackUndo, StackUndoString or StackEnumUndo. Program-wide options come from the IOptionFile
 * resolved through ServiceLocator, and each setter serializes the whole option file to its
 * DestPath at once. After a change, setters raise PropertyChanged and send messages through
 * IMessenger: a RefreshMessage, plus a NoImpact DataChangedMessage for some project fields.
 * SetDatas must run before WkMaxCoefficient is read, because it builds the wrapper that property
 * reads from.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Common;
using Providers;
using Providers.DataFormater;
using Providers.Files;
using Providers.Options;
using Providers.Validation.ModelValidation;
using Resources;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using Unity;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.ObservableModels;
using ScageBusinessLibrary.CalcParameters;

#endregion

namespace ViewModels.ViewModel.Properties
{
    public class PropertiesEditorViewModel : UndoableDataVm<IScageFile>, IPropertiesEditorViewModel
    {
        /// <summary>
        /// Static choice lists. The public properties below hand out a new collection on each read,
        /// so the view never holds these instances, and the index-based properties look values up
        /// in them.
        /// </summary>
        private readonly static ObservableCollection<int> ScageNumberOfBarsPerGroup = new ObservableCollection<int>() { 3, 4 };
        private readonly static ObservableCollection<EnumUnitSystem> ScageUnitSystems = new ObservableCollection<EnumUnitSystem>() { EnumUnitSystem.Metric, EnumUnitSystem.Imperial };
        public ObservableCollection<ProgramSource> ProgramSources => new ObservableCollection<ProgramSource> (ScageProgramSources);
        public ObservableCollection<EnumUnitSystem> UnitSystems => new ObservableCollection<EnumUnitSystem>(ScageUnitSystems);
        private ObservableProjectInfos _obsProjectInfos;
        private readonly static ObservableCollection<EnumLandmark> ScageLandmarks = new ObservableCollection<EnumLandmark>() { EnumLandmark.Ngf, EnumLandmark.Nvp, EnumLandmark.Ngm, EnumLandmark.Cmg, EnumLandmark.Ref, EnumLandmark.Personnalized };
        private readonly static ObservableCollection<ProgramSource> ScageProgramSources = new ObservableCollection<ProgramSource>() { ProgramSource.Rido, ProgramSource.KRea };
        /// <summary>
        /// Not cached: each read walks from the current case down to its phasing parameters, so it
        /// follows whichever case is current.
        /// </summary>
        public Length MaxCalculationStep => _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.PhasageParameters.MaxCalculationStep;
        public ObservableCollection<EnumLandmark> LandMarks => new ObservableCollection<EnumLandmark>(ScageLandmarks);
        public ObservableCollection<Tuple<String, String>> ProgramLanguageItems { get; }
        public ObservableCollection<int> NumberOfBarsPerGroupItems => new ObservableCollection<int>(ScageNumberOfBarsPerGroup);
        private IProjectInfos ProjectInfos => _context.ProjectInfos;
        /// <summary>
        /// Reads from the wrapper built in SetDatas; before SetDatas has run the field is null.
        /// </summary>
        public IObservableProperty<double> WkMaxCoefficient => _obsProjectInfos.WkMaxCoefficient;
        public ObservableCollection<EnumDiameterSteelBarRepresentation> DiameterUsedForSteelBarRepresentationItems { get; } = new ObservableCollection<EnumDiameterSteelBarRepresentation>() { EnumDiameterSteelBarRepresentation.OverallDiameter, EnumDiameterSteelBarRepresentation.NominalDiameter };

        [InjectionConstructor()]
        public PropertiesEditorViewModel(IScageFile scageFile) : base(scageFile)
        {
            // Pairs each language code with its native culture name, first letter uppercased, in
            // the order of AvailableLanguageCode. ProgramLanguageIndex indexes into this order.
            // CultureInfo.GetCultureInfo throws CultureNotFoundException for a code it does not
            // know.
            ProgramLanguageItems = new ObservableCollection<Tuple<String, String>>();
            for (int i = 0; i < ScageOptions.AvailableLanguageCode.Count; i++)
            {
                var languageCode = ScageOptions.AvailableLanguageCode[i];
                ProgramLanguageItems.Add(new Tuple<String, String>(languageCode, CultureInfo.GetCultureInfo(languageCode).NativeName.FirstCharToUpper()));
            }

            // Execute clears the stored image path through the CustomerImageUrl setter, which also
            // saves the option file, then re-queries CanExecute. CanExecute is true only while the
            // getter returns a path, that is while the stored file exists on disk.
            RemoveCustomerImage = new RelayCommand(
                () =>
                {
                    CustomerImageUrl = null;
                    RemoveCustomerImage.NotifyCanExecuteChanged();
                },
                () =>
                {
                    return !String.IsNullOrEmpty(CustomerImageUrl);
                }
            );
        }

        /// <summary>
        /// The base call comes first. A new wrapper is then built over the current ProjectInfos,
        /// with RefreshValues as its callback and a ValidatableProjectInfos for validation.
        /// </summary>
        public override void SetDatas(IScageFile scageFile)
        {
            base.SetDatas(scageFile);
            _obsProjectInfos = new ObservableProjectInfos(ProjectInfos, RefreshValues, new ValidatableProjectInfos(ProjectInfos));
        }

        /// <summary>
        /// Unlike the NoImpact messages sent by the setters, this broadcasts DataChangedType.All.
        /// </summary>
        private void RefreshValues()
        {
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.All, nameof(RefreshValues)));
        }

        public bool ShowModule2
        {
            get { return true; }
        }
        /// <summary>
        /// StackUndo records the old name under this property's name, and its result is what gets
        /// stored. Then come the view notification, a NoImpact data-change message and a general
        /// refresh.
        /// </summary>
        public String ProjectName
        {
            get { return ProjectInfos.Name; }
            set
            {
                ProjectInfos.Name = StackUndo(value, ProjectInfos.Name, nameof(ProjectName));
                OnPropertyChanged(nameof(ProjectName));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact, nameof(ProjectName)));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
            }
        }

        public int ProgramLanguageIndex
        {
            // Linear search for the active language code. It returns -1 when the code is not in
            // the list, which leaves the selection empty.
            get
            {
                var currentLanguage = SydeNo.Localisation.LocalizationProvider.GetCurrentLanguage();
                for (int i = 0; i < ProgramLanguageItems.Count; i++)
                {
                    if (ProgramLanguageItems[i].Item1 == currentLanguage)
                    {
                        return i;
                    }
                }
                return -1;
            }
            // Switches the UI language and saves it in the option file, with no undo entry. The
            // value must be a valid index: -1 or any number past the end makes the collection
            // indexer throw ArgumentOutOfRangeException.
            set
            {
                SydeNo.Localisation.LocalizationProvider.ChangeLanguageTo(ProgramLanguageItems[value].Item1);

                var options = ServiceLocator.Current.GetInstance<IOptionFile>();
                options.Language = ProgramLanguageItems[value].Item1;
                options.GetSerializerProxy().Serialize<ISerializerProxy<IOptionFile>, IOptionFile>(options.DestPath);
                OnPropertyChanged(nameof(ProgramLanguageIndex));
            }
        }
        public EnumLandmark LandMark
        {
            get { return ProjectInfos.LandMark; }
            // Also raises PersonnalizedLandmarkVisibility, because that property is derived from
            // LandMark.
            set
            {
                ProjectInfos.LandMark = StackEnumUndo(value, ProjectInfos.LandMark, nameof(LandMark));
                OnPropertyChanged(nameof(LandMark));
                OnPropertyChanged(nameof(PersonnalizedLandmarkVisibility));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact, nameof(LandMark)));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
            }
        }
        public int NumberOfBarsPerGroupIndex
        {
            // Maps the stored count to its list position: 3 gives 0, 4 gives 1, and any other
            // count gives -1.
            get
            {

                var options = ServiceLocator.Current.GetInstance<IOptionFile>();
                return ScageNumberOfBarsPerGroup.IndexOf(options.NumberOfBarsPerGroup);
            }
            set
            {
                var options = ServiceLocator.Current.GetInstance<IOptionFile>();
                // The undo entry stores the index, which this property takes back on undo.
                options.NumberOfBarsPerGroup = NumberOfBarsPerGroupItems[StackUndo(value, NumberOfBarsPerGroupIndex)];
                options.GetSerializerProxy().Serialize<ISerializerProxy<IOptionFile>, IOptionFile>(options.DestPath);
                OnPropertyChanged(nameof(NumberOfBarsPerGroupIndex));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
            }
        }

        public bool CalculateAutomatically
        {
            get
            {
                return ServiceLocator.Current.GetInstance<IOptionFile>().CalculateAutomatically;
            }
            // Same pattern as the other option-file flags: an undo entry, an immediate save of the
            // whole option file, a notification and a RefreshMessage, with no DataChangedMessage.
            set
            {
                var options = ServiceLocator.Current.GetInstance<IOptionFile>();
                options.CalculateAutomatically = StackUndo(value, options.CalculateAutomatically, nameof(CalculateAutomatically));
                options.GetSerializerProxy().Serialize<ISerializerProxy<IOptionFile>, IOptionFile>(options.DestPath);
                OnPropertyChanged(nameof(CalculateAutomatically));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
            }
        }

        public bool ChangeBendingMomentSignConvention
        {
            get
            {
                return ServiceLocator.Current.GetInstance<IOptionFile>().ChangeBendingMomentSignConvention;
            }
            set
            {
                var options = ServiceLocator.Current.GetInstance<IOptionFile>();
                options.ChangeBendingMomentSignConvention = StackUndo(value, options.ChangeBendingMomentSignConvention, nameof(ChangeBendingMomentSignConvention));
                options.GetSerializerProxy().Serialize<ISerializerProxy<IOptionFile>, IOptionFile>(options.DestPath);
                OnPropertyChanged(nameof(ChangeBendingMomentSignConvention));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
            }
        }

        public bool FillAutomaticallyLongitudinalBarDimensions
        {
            get
            {
                return ServiceLocator.Current.GetInstance<IOptionFile>().FillAutomaticallyLongitudinalBarDimensions;
            }
            set
            {
                var options = ServiceLocator.Current.GetInstance<IOptionFile>();
                options.FillAutomaticallyLongitudinalBarDimensions = StackUndo(value, options.FillAutomaticallyLongitudinalBarDimensions, nameof(FillAutomaticallyLongitudinalBarDimensions));
                options.GetSerializerProxy().Serialize<ISerializerProxy<IOptionFile>, IOptionFile>(options.DestPath);
                OnPropertyChanged(nameof(FillAutomaticallyLongitudinalBarDimensions));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
            }
        }

        public String PersonnalizedLandmark
        {
            get { return ProjectInfos.PersonnalizedLandmark; }
            // The trimming lambda keeps at most six characters: an 8-character value gives
            // Substring(0, Math.Min(8, 6)) = 6 characters, and a 4-character value gives
            // Math.Min(4, 4) = 4, the whole string.
            set
            {
                ProjectInfos.PersonnalizedLandmark = StackUndoString(value, ProjectInfos.PersonnalizedLandmark, nameof(PersonnalizedLandmark), (x) => x.Substring(0, Math.Min(value.Length, value.Length > 6 ? 6 : value.Length)));
                OnPropertyChanged(nameof(PersonnalizedLandmark));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
            }
        }
        public EnumUnitSystem UnitSystem
        {
            get { return ProjectInfos.UnitSystem; }
            // The project value goes through the undo stack, while the option file takes the
            // incoming value directly and is saved without an undo entry. LengthUnit is raised too
            // because it is computed from UnitSystem.
            set
            {
                ProjectInfos.UnitSystem = StackEnumUndo(value, ProjectInfos.UnitSystem, nameof(UnitSystem));
                OnPropertyChanged(nameof(UnitSystem));
                OnPropertyChanged(nameof(LengthUnit));
                var options = ServiceLocator.Current.GetInstance<IOptionFile>();
                options.UnitSystem = value;
                options.GetSerializerProxy().Serialize<ISerializerProxy<IOptionFile>, IOptionFile>(options.DestPath);
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact, nameof(UnitSystem)));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
            }
        }
        public ProgramSource ProgramSource
        {
            get { return ProjectInfos.ProgramSource; }
            set
            {
                ProjectInfos.ProgramSource = StackEnumUndo(value, ProjectInfos.ProgramSource, nameof(ProgramSource));
                OnPropertyChanged(nameof(ProgramSource));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
            }
        }

        public String CalculationSection
        {
            get { return ProjectInfos.CalculationSection; }
            // Same sequence as ProjectName: undo entry, notification, NoImpact data change, then
            // refresh.
            set
            {
                ProjectInfos.CalculationSection = StackUndo(value, ProjectInfos.CalculationSection, nameof(CalculationSection));
                OnPropertyChanged(nameof(CalculationSection));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact, nameof(CalculationSection)));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
            }
        }
        public EnumDiameterSteelBarRepresentation SelectedDiameterUsedForSteelBarRepresentation
        {
            get
            {
                return ServiceLocator.Current.GetInstance<IOptionFile>().DiameterUsedForSteelBarRepresentation;
            }
            set
            {
                var options = ServiceLocator.Current.GetInstance<IOptionFile>();
                options.DiameterUsedForSteelBarRepresentation = StackUndo(value, options.DiameterUsedForSteelBarRepresentation, nameof(SelectedDiameterUsedForSteelBarRepresentation));
                options.GetSerializerProxy().Serialize<ISerializerProxy<IOptionFile>, IOptionFile>(options.DestPath);
                OnPropertyChanged(nameof(SelectedDiameterUsedForSteelBarRepresentation));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
            }
        }


        /// <summary>
        /// Hidden, not Collapsed, so in WPF the control keeps its layout space while it is
        /// invisible.
        /// </summary>
        public Visibility PersonnalizedLandmarkVisibility
        {
            get { return ProjectInfos.LandMark == EnumLandmark.Personnalized ? Visibility.Visible : Visibility.Hidden; }
        }
        public Boolean IsPersonnalizedLandMarkVisible
        {
            get
            {
                return ProjectInfos.LandMark == EnumLandmark.Personnalized;
            }
        }
        public String LengthUnit
        {
            // GetUnit may yield null; the fallback gives the view an empty string instead.
            get
            {
                return MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";
            }
        }
        public String UnitSystemDisplay
        {
            // Builds a resource key from the enum name; for example, Metric looks up
            // "EnumUnitSystem_Metric".
            get
            {
                return LocalizationProvider.Get($"EnumUnitSystem_{UnitSystem}");
            }
        }

        /// <summary>
        /// True only when the CustomerImageUrl getter finds the stored file on disk.
        /// </summary>
        public bool ShowImage => CustomerImageUrl != null;
        public String? CustomerImageUrl
        {
            // Checks the disk on every read, so a stored path whose file no longer exists reads as
            // null.
            get
            {
                var options = ServiceLocator.Current.GetInstance<IOptionFile>();
                if (File.Exists(options.CustomerImagePath))
                {
                    return options.CustomerImagePath;
                }
                return null;
            }
            // Stores the path, or clears it with null, saves the option file and raises both image
            // properties. There is no undo entry.
            set
            {
                var options = ServiceLocator.Current.GetInstance<IOptionFile>();
                options.CustomerImagePath = value;
                options.GetSerializerProxy().Serialize<ISerializerProxy<IOptionFile>, IOptionFile>(options.DestPath);
                OnPropertyChanged(nameof(CustomerImageUrl));
                OnPropertyChanged(nameof(ShowImage));
            }
        }
        private ICommand _changeCustormerImageCommand;
        public ICommand ChangeCustormerImageCommand
        {
            // Created on the first read; later reads return the same instance.
            get
            {
                if (_changeCustormerImageCommand == null)
                {
                    _changeCustormerImageCommand = new RelayCommand(ChangeCustormerImage);
                }
                return _changeCustormerImageCommand;
            }
        }

        /// <summary>
        /// Lets the user pick a .png file. ShowDialog returns a nullable bool, so only an explicit
        /// true counts, and a cancelled dialog leaves the current image in place. ShowImage and the
        /// remove command's CanExecute are refreshed in both cases.
        /// </summary>
        private void ChangeCustormerImage()
        {
            var dlg = new Microsoft.Win32.OpenFileDialog() { Filter = $"{Strings.PngImages} (*.png)|*.png" };
            if (dlg.ShowDialog() == true)
            {
                CustomerImageUrl = dlg.FileName;
            }

            OnPropertyChanged(nameof(ShowImage));
            this.RemoveCustomerImage.NotifyCanExecuteChanged();
        }

        public RelayCommand RemoveCustomerImage { get; }

        /// <summary>
        /// Raises PropertyChanged for the properties the editor binds, so the view re-reads them
        /// from ProjectInfos, the option file and the current case.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            OnPropertyChanged(nameof(ProjectName));
            OnPropertyChanged(nameof(LandMark));
            OnPropertyChanged(nameof(NumberOfBarsPerGroupIndex));
            OnPropertyChanged(nameof(PersonnalizedLandmarkVisibility));
            OnPropertyChanged(nameof(IsPersonnalizedLandMarkVisible));
            OnPropertyChanged(nameof(UnitSystem));
            OnPropertyChanged(nameof(ProgramSource));
            OnPropertyChanged(nameof(CalculationSection));
            OnPropertyChanged(nameof(WkMaxCoefficient));
            OnPropertyChanged(nameof(SelectedDiameterUsedForSteelBarRepresentation));
            OnPropertyChanged(nameof(ShowImage));
            OnPropertyChanged(nameof(CustomerImageUrl));
            OnPropertyChanged(nameof(CalculateAutomatically));
            OnPropertyChanged(nameof(ChangeBendingMomentSignConvention));
            OnPropertyChanged(nameof(FillAutomaticallyLongitudinalBarDimensions));
            OnPropertyChanged(nameof(ProgramLanguageIndex));
            OnPropertyChanged(nameof(ShowModule2));
            OnPropertyChanged(nameof(MaxCalculationStep));
        }

        /// <summary>
        /// The null-conditional call covers the case where SetDatas never ran and no wrapper
        /// exists.
        /// </summary>
        protected override void ManagedDispose()
        {
            base.ManagedDispose();
            _obsProjectInfos?.Dispose();
        }
    }
}
