/*
 * Backs a steel-section envelope screen by wrapping the project's phasage in two observable
 * validatable models, one for phase envelopes and one for steel sections, and by exposing unit
 * strings, localized left and right legends, and the Offset, Dtop and Dbottom values. Edits in
 * either model reach the rest of the application as a DataChangedMessage through Notify and the
 * messenger. SetDatas rebinds both models to a newly loaded file and preselects an envelope, and
 * Refresh revalidates both models and re-raises change for the derived strings. The AlCalculation
 * command derives an offset from the section geometry and the concrete cotangent theta.
 * ReloadResults reloads results and reports any returned message as a warning or error dialog.
 */
using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Providers;
using Providers.DataFormater;
using Providers.Validation.ModelValidation;
using SydeNo.Localisation;
using SydeNo.Logging;
using SydeNo.ObservableObjects;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.ObservableModels;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using DataChangedMessage = ViewModels.Messages.DataChangedMessage;

namespace ViewModels.ViewModel.SteelSections
{
    public class EnvelopesSteelSectionViewmodel : EnvelopeSelectionHandlerViewModel, IEnvelopesSteelSectionViewmodel
    {
        private ICommand? _reloadResultsCommand;

        private string _errorMessage = string.Empty;
        /// <summary>
        /// Each read builds a new collection, so two reads never return the same instance. The
        /// entries are Transient, Accidental and Seismic.
        /// </summary>
        public static ObservableCollection<EnumUlsSituation> UlsSituations =>
            new()
            {
                EnumUlsSituation.Transient,
                EnumUlsSituation.Accidental,
                EnumUlsSituation.Seismic
            };

        /// <summary>
        /// Like UlsSituations, this builds a new collection on every read, here holding Permanent
        /// and Frequent.
        /// </summary>
        public static ObservableCollection<EnumSlsSituation> SlsSituations =>
            new()
            {
                EnumSlsSituation.Permanent,
                EnumSlsSituation.Frequent
            };

        /// <summary>
        /// Gets a boolean indicating if the section is circular.
        /// </summary>
        public bool IsCircular => ScageCase.ScageProject.CalculationParameters.SectionType ==
                                  WallSectionType.Circular;

        /// <summary>
        /// Wraps LengthUnitWithNoBracket in brackets. Because that property falls back to an empty
        /// string, a missing unit gives "[]".
        /// </summary>
        public string LengthUnit => $"[{LengthUnitWithNoBracket}]";

        public string LengthUnitWithNoBracket => MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";

        /// <summary>
        /// An interpolated null formats as empty, so a missing unit also gives "[]" here.
        /// </summary>
        public string MillimeterLengthUnit => $"[{MilimeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem)}]";

        public string PressureUnit => $"[{PressureDataFormater.GetUnit(ProjectInfos.UnitSystem)}]";

        public string RightName => ScageCase.ScageProject.Phasage.PhasageParameters.RightLegendOfGraph;

        /// <summary>
        /// The legend properties read the phasage legend names on every get, so a binding only sees
        /// a new name after a property change is raised for it.
        /// </summary>
        public string DRightLegend => string.Format(LocalizationProvider.Get("DRight_description"), RightName);

        public string WKMaxRightLegend => string.Format(LocalizationProvider.Get("WkMax_description"), RightName);

        public string SigmaSlsRightLegend => string.Format(LocalizationProvider.Get("SigmaSls_description"), RightName);

        public string SigmaSlsLeftLegend => string.Format(LocalizationProvider.Get("SigmaSls_description"), LeftName);

        public string WKMaxLeftLegend => string.Format(LocalizationProvider.Get("WkMax_description"), LeftName);

        public string DLeftLegend => string.Format(LocalizationProvider.Get("DLeft_description"), LeftName);

        public string LeftName => ScageCase.ScageProject.Phasage.PhasageParameters.LeftLegendOfGraph;

        [Unity.InjectionConstructor]
        public EnvelopesSteelSectionViewmodel(IScageFile scageFile) : base(scageFile)
        {
            // Both models get their own ValidatablePhasage over the same phasage and calculation
            // parameters. This model's change callback sends Module1ShiftedCurves.
            ValidatableEnvelopesViewModelPhasesEnvelopes = new ObservablePhasagePhasesEnvelopes(Project.Phasage,
                                                                          () => { Notify(DataChangedType.Module1ShiftedCurves); },
                                                                          new ValidatablePhasage(Project.Phasage,
                                                                              Project.CalculationParameters, true));

            // This model's callback sends Module1, so steel-section edits and envelope edits are
            // reported as different change types.
            ValidatableEnvelopesViewModelSteelSections = new ObservablePhasageSteelSections(Project.Phasage,
                                                                   () => { Notify(DataChangedType.Module1); },
                                                                   new ValidatablePhasage(Project.Phasage,
                                                                       Project.CalculationParameters, true));

            AlCalculationCommand = new RelayCommand(AlCalculation);
        }

        /// <summary>
        /// Gets the<see cref="ObservableModel{TPhasage,TValidatablePhasage}"/> corresponding to the envelopes data.
        /// </summary>
        public IObservablePhasagePhasesEnvelopes ValidatableEnvelopesViewModelPhasesEnvelopes { get; }

        /// <summary>
        /// Gets the<see cref="ObservableModel{TPhasage,TValidatablePhasage}"/> corresponding to the steel sections form the <see cref="IScageFile"/>.
        /// </summary>
        public IObservablePhasageSteelSections ValidatableEnvelopesViewModelSteelSections { get; }

        public string Title { get; set; }

        public ICommand ReloadResultsCommand
        {
            get
            {
                // The command is created on first read and the same instance is returned
                // afterwards.
                _reloadResultsCommand ??= new RelayCommand(ReloadResults);

                return _reloadResultsCommand;
            }
        }

        private void ReloadResults()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info($"ReloadResults");
            // Results are loaded into Project. A non-empty message from the loader decides which
            // dialog is shown below.
            Providers.LoadsResultsService.LoadsResults(Project, out string? message);
            ServiceLocator.Current.GetInstance<ILoggerService>().Info($"Results loaded");

            if (!string.IsNullOrEmpty(message))
            {

                // The match is against the localized text, so only a message equal to the
                // current-language CannotOpen3DProject string becomes a warning. Any other
                // non-empty message is shown as an error.
                if (message == LocalizationProvider.Get("CannotOpen3DProject"))
                {
                    ServiceLocator.Current.GetInstance<IMessenger>().Send(
                        new OnWarningDialogMessage(message));
                }
                else
                {
                    ServiceLocator.Current.GetInstance<IMessenger>().Send(
                        new OnErrorDialogMessage(message));
                }

            }
            // This is sent whether or not a message came back, so listeners refresh even after a
            // failed load.
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1ShiftedCurves));
        }

        public override void SetDatas(IScageFile scageFile)
        {
            // The base call runs first so that Project and Phasage refer to the new file before
            // the models are rebound to them.
            base.SetDatas(scageFile);


            // A fresh ValidatablePhasage is built for each model on every call, as in the
            // constructor.
            ValidatableEnvelopesViewModelPhasesEnvelopes.SetModel(Project.Phasage,
                new ValidatablePhasage(Project.Phasage, Project.CalculationParameters, true));

            ValidatableEnvelopesViewModelSteelSections.SetModel(Project.Phasage,
                new ValidatablePhasage(Project.Phasage, Project.CalculationParameters, true));

            //Preselect first envelope
            if (Project.Phasage.SelectedEnvelope == null! && Project.Phasage.Envelopes.Count > 0)
            {
                // The first envelope becomes the selection only when nothing is selected and the
                // list is not empty. An existing selection is kept.
                Project.Phasage.SelectedEnvelope = Project.Phasage.Envelopes[0];
            }
        }

        protected override void Notify(DataChangedType changedType)
        {
            // Every change callback passed to the two models ends here and is broadcast as a
            // DataChangedMessage with the given type.
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(changedType));
        }

        #region Offffset

        /// <summary>
        /// Gets or sets offset property.
        /// </summary>
        public Length OffsetValue
        {
            // The value lives on the phasage parameters, not on this object. The setter raises
            // both OffsetValue and Offset so that bindings to the raw value and to the observable
            // wrapper both refresh.
            get => Phasage.PhasageParameters.Offset;
            set
            {
                Phasage.PhasageParameters.Offset = value;
                OnPropertyChanged("OffsetValue");
                OnPropertyChanged("Offset");
            }
        }

        /// <summary>
        /// Gets or sets dtop.
        /// </summary>
        public Length DtopValue
        {
            // Dtop is stored on the phasage parameters, and both Dtop names are raised when it is
            // set.
            get => Phasage.PhasageParameters.Dtop;
            set
            {
                Phasage.PhasageParameters.Dtop = value;
                OnPropertyChanged("DtopValue");
                OnPropertyChanged("Dtop");
            }
        }

        /// <summary>
        /// Gets or sets dbottom.
        /// </summary>
        public Length DbottomValue
        {
            // Dbottom is stored on the phasage parameters, and both Dbottom names are raised when
            // it is set.
            get => Phasage.PhasageParameters.Dbottom;
            set
            {
                Phasage.PhasageParameters.Dbottom = value;
                OnPropertyChanged("DbottomValue");
                OnPropertyChanged("Dbottom");
            }
        }

        /// <summary>
        /// Dbottom and Dtop come from the steel-section model, while Offset comes from the
        /// envelopes model, which was built with the Module1ShiftedCurves callback.
        /// </summary>
        public IObservableProperty<Length> Dbottom =>
            ValidatableEnvelopesViewModelSteelSections.Dbottom;

        public IObservableProperty<Length> Dtop =>
            ValidatableEnvelopesViewModelSteelSections.Dtop;

        public IObservableProperty<Length> Offset =>
            ValidatableEnvelopesViewModelPhasesEnvelopes.Offset;

        /// <summary>
        /// Gets or sets error message on this viewmodel.
        /// </summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                // SetProperty returns true only when the value actually changes, so visibility is
                // raised only then.
                if (SetProperty(ref _errorMessage, value))
                {
                    OnPropertyChanged(nameof(ErrorMessageVisibility));
                }
            }
        }
        #endregion

        public override void Refresh()
        {
            // The base refresh runs first, then both models are validated with false, and only
            // then are the dependent properties raised.
            base.Refresh();

            ValidatableEnvelopesViewModelPhasesEnvelopes.Validate(false);
            ValidatableEnvelopesViewModelSteelSections.Validate(false);

            OnPropertyChanged("LengthUnit");
            OnPropertyChanged("LengthUnitWithNoBracket");
            OnPropertyChanged("MillimeterLengthUnit");
            OnPropertyChanged("PressureUnit");
            OnPropertyChanged("OffsetValue");
            OnPropertyChanged("DbottomValue");
            OnPropertyChanged("DtopValue");
            OnPropertyChanged("Offset");
            OnPropertyChanged("Dbottom");
            OnPropertyChanged("Dtop");
            OnPropertyChanged("ErrorMessageVisibility");
            OnPropertyChanged(nameof(RightName));
            OnPropertyChanged(nameof(LeftName));
            OnPropertyChanged(nameof(this.DRightLegend));
            OnPropertyChanged(nameof(this.DLeftLegend));

            OnPropertyChanged(nameof(this.WKMaxRightLegend));
            OnPropertyChanged(nameof(this.WKMaxLeftLegend));
        }
        /// <summary>
        /// Only an exactly empty string collapses the message. Any other value, including
        /// whitespace, shows it.
        /// </summary>
        public Visibility ErrorMessageVisibility => ErrorMessage == string.Empty ? Visibility.Collapsed : Visibility.Visible;

        public RelayCommand AlCalculationCommand { get; }

        /// <summary>
        /// For a rectangular section: offset = 0.9 × (thickness − min(Dbottom, Dtop)) × cotθ / 2.
        /// For example, thickness 0.8 m, Dtop 0.05 m, Dbottom 0.07 m and cotθ 1.5 give 0.9 × 0.75 ×
        /// 1.5 / 2 = 0.50625 m. For any other section type: offset = diameter / 2 × 0.81 × cotθ, so
        /// diameter 1.0 m and cotθ 1.5 give 0.6075 m.
        /// </summary>
        private void AlCalculation()
        {
            if (Project.CalculationParameters.SectionType == WallSectionType.Rectangular)
            {
                // The result is written through the Offset observable property rather than
                // OffsetValue, so it goes through the envelopes model.
                Offset.Value =
                    Length.FromMeters(0.9 * (Project.CalculationParameters.RectangularSectionGeometry.Thickness.Meters -
                                             Math.Min(DbottomValue.Meters, DtopValue.Meters)) *
                                             Project.WallMaterial.ConcreteDesignParameters.CotgTheta / 2);
            }
            else
            {
                Offset.Value =
                    Length.FromMeters(Project.CalculationParameters.CircularSectionGeometry.Diameter.Meters / 2 * 0.81 * Project.WallMaterial.ConcreteDesignParameters.CotgTheta);
            }

            OnPropertyChanged("Offset");
        }

        protected override void ManagedDispose()
        {
            // Each model is disposed only if it implements IDisposable, and only after the base
            // disposal has run.
            base.ManagedDispose();
            (ValidatableEnvelopesViewModelPhasesEnvelopes as IDisposable)?.Dispose();
            (ValidatableEnvelopesViewModelSteelSections as IDisposable)?.Dispose();
        }
    }
}
