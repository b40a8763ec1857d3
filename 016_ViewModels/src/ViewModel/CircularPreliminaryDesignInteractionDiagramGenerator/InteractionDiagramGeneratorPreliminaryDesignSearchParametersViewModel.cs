/*
 * Exposes the current case's interaction-diagram preliminary-design search parameters for binding:
 * maximum and minimum steel ratio scopes and values, steel position and allowed stress, the number
 * of ratio values and a list of candidate diameters. Model is read again from the context's
 * current case on every access, while _observableModel wraps it with a validator and gets a new
 * model and validator in SetDatas. Each edit made here writes to the model and then calls
 * RefreshValues, which broadcasts a DataChangedMessage so listeners can recompute. Diameters
 * mirrors Model.DiameterItems and is rebuilt from scratch, disposing the old item view models,
 * whenever the list changes.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Providers.Validation.ModelValidation.CircularPreliminaryDesign;
using ScageBusinessLibrary;
using ScageBusinessLibrary.PreliminaryDesign;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.ObservableModels.CircularPreliminaryDesign;
using ViewModels.ViewModel.CircularPreliminaryDesign;
using ViewModels.ViewModel.Shared;
using Container = CommonServiceLocator.ServiceLocator;

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator
{
    public class InteractionDiagramGeneratorPreliminaryDesignSearchParametersViewModel : UndoableDataVm<IScageFile>, IInteractionDiagramGeneratorPreliminaryDesignSearchParametersViewModel
    {
        #region Fields

        /// <summary>
        /// Built in the constructor with RefreshValues handed in, and pointed at a fresh model and
        /// validator by SetDatas.
        /// </summary>
        private readonly IObservableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters _observableModel;

        private ICommand _addDiameterCommand;
        public ICommand _removeDiameterCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Stays empty until RefreshDiameterList runs, which happens first in SetDatas or after an
        /// add or remove command.
        /// </summary>
        public ObservableCollection<IPilePreliminaryDesignDiameterViewModel> Diameters { get; } = new();
        /// <summary>
        /// Only these two scopes are offered for both the maximum and the minimum ratio pickers.
        /// </summary>
        public ObservableCollection<EnumSteelRatioType> RegulatoryScopeList { get; } = new()
        {
            EnumSteelRatioType.NFP94262,
            EnumSteelRatioType.Personalized,
        };

        #endregion

        public InteractionDiagramGeneratorPreliminaryDesignSearchParametersViewModel(IScageFile context)
            : base(context)
        {
            _observableModel = new ObservableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters(Model, RefreshValues,
                new ValidatableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters(Model, context.ProjectInfos, context.ProjectCaseManager.CurrentCase.ScageProject.WallMaterial));
        }

        #region Binding

        /// <summary>
        /// Resolved through the context on each access, so after the current case changes every
        /// read and write reaches the new case's parameters.
        /// </summary>
        private IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters Model { get => _context.ProjectCaseManager.CurrentCase.ScageProject.CircularPreliminaryDesign.InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters; }

        #region Diameters

        public ICommand AddDiameterCommand
        {
            get
            {
                // Created once and cached, so bindings always receive the same command instance.
                return _addDiameterCommand ?? (_addDiameterCommand = new RelayCommand(() =>
                {
                    // A default Diameter is appended to the model first, then the view-model list
                    // is rebuilt from the model so both stay in the same order.
                    Diameter c = new();
                    Model.DiameterItems.Add(c);

                    RefreshDiameterList();
                    OnPropertyChanged(nameof(Diameters));
                    RefreshValues();
                }));
            }
        }

        public ICommand RemoveDiameterCommand
        {
            get
            {
                return _removeDiameterCommand ?? (_removeDiameterCommand = new RelayCommand<IPilePreliminaryDesignDiameterViewModel>((x) =>
                    {
                        // The item view model is disposed before its Diameter is removed from the
                        // model; RefreshDiameterList then disposes and recreates the remaining
                        // items.
                        x.Dispose();

                        Model.DiameterItems.Remove(x.Diameter);

                        RefreshDiameterList();
                        OnPropertyChanged(nameof(Diameters));
                        RefreshValues();
                    }));
            }
        }


        #endregion

        #region MaxRatio

        /// <summary>
        /// The localisation key is built from the enum member name, for example
        /// EnumSteelRatioType_Personalized for the personalised scope.
        /// </summary>
        public string? SelectedMaxRatioRegulatoryScopeName { get => LocalizationProvider.Get($"EnumSteelRatioType_{SelectedMaxRatioRegulatoryScope}"); }

        public EnumSteelRatioType SelectedMaxRatioRegulatoryScope
        {
            get => Model.MaximumLongitudinalSteelRatioType;
            set
            {
                // The value returned by StackEnumUndo is what gets stored in the model.
                Model.MaximumLongitudinalSteelRatioType = StackEnumUndo<EnumSteelRatioType>(value, Model.MaximumLongitudinalSteelRatioType, nameof(SelectedMaxRatioRegulatoryScope));
                OnPropertyChanged(nameof(SelectedMaxRatioRegulatoryScope));
                // ShowMaxRatio is derived from the scope just set, so it must be raised as well
                // for the view to show or hide the ratio field.
                OnPropertyChanged(nameof(ShowMaxRatio));

                RefreshValues();
            }
        }

        public IObservableProperty<double> MaxRatio { get => _observableModel.MaxRatio; }
        /// <summary>
        /// True only for the Personalized scope; with NFP94262 the maximum ratio field is hidden.
        /// </summary>
        public bool ShowMaxRatio { get => Model.MaximumLongitudinalSteelRatioType == EnumSteelRatioType.Personalized; }
        #endregion

        #region MinRatio

        public string? SelectedMinRatioRegulatoryScopeName { get => LocalizationProvider.Get($"EnumSteelRatioType_{SelectedMinRatioRegulatoryScope}"); }

        public EnumSteelRatioType SelectedMinRatioRegulatoryScope
        {
            get => Model.MinimumLongitudinalSteelRatioType;
            set
            {
                Model.MinimumLongitudinalSteelRatioType = StackEnumUndo<EnumSteelRatioType>(value, Model.MinimumLongitudinalSteelRatioType, nameof(SelectedMinRatioRegulatoryScope));
                OnPropertyChanged(nameof(SelectedMinRatioRegulatoryScope));
                OnPropertyChanged(nameof(ShowMinRatio));

                RefreshValues();
            }
        }

        public IObservableProperty<double> MinRatio { get => _observableModel.MinRatio; }

        public bool ShowMinRatio { get => Model.MinimumLongitudinalSteelRatioType == EnumSteelRatioType.Personalized; }
        #endregion

        #region Steel

        public IObservableProperty<Length> SteelPositionFromEdge { get => _observableModel.SteelPositionFromEdge; }
        public IObservableProperty<Pressure> SteelSlsAllowedStress { get => _observableModel.SteelSlsAllowedStress; }
        public IObservableProperty<int> RatioSteelNumberOfValues { get => _observableModel.RatioSteelNumberOfValues; }
        #endregion

        public EnumUnitSystem UnitSystem { get => _context.ProjectInfos.UnitSystem; }

        /// <summary>
        /// Falls back to an empty string when the formatter has no unit for the project's unit
        /// system, so the binding never receives null.
        /// </summary>
        public string LengthUnit { get => Providers.DataFormater.MeterLengthDataFormater.GetUnit(_context.ProjectInfos.UnitSystem) ?? ""; }
        public string PressureUnit { get => Providers.DataFormater.PressureDataFormater.GetUnit(_context.ProjectInfos.UnitSystem) ?? ""; }

        #endregion Binding

        #region Functions

        #region Diameters

        /// <summary>
        /// Old item view models are disposed before the collection is cleared, then one is created
        /// per model item, each sharing this view model's UndoRootValue and tagged with the
        /// interaction-diagram change type.
        /// </summary>
        private void RefreshDiameterList()
        {
            foreach (var d in Diameters)
                d.Dispose();

            Diameters.Clear();

            foreach (var item in Model.DiameterItems)
                Diameters.Add(new PilePreliminaryDesignDiameterViewModel(_context, item, DataChangedType.CircularPreliminaryDesignInteractionDiagram) { UndoRootValue = UndoRootValue });
        }

        #endregion

        private void RefreshValues()
        {
            // Fetches the messenger from the service locator on every call; the message only names
            // the change type, so receivers re-read the data themselves.
            Container.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.CircularPreliminaryDesignInteractionDiagram));
        }

        #endregion Functions

        #region Override

        #region IDataViewModelBased

        /// <summary>
        /// Calls the base first, then rebuilds the diameter list and gives the observable model the
        /// current case's parameters with a new validator over project infos and wall material.
        /// </summary>
        public override void SetDatas(IScageFile scageFile)
        {
            base.SetDatas(scageFile);

            RefreshDiameterList();
            _observableModel.SetModel(Model, new ValidatableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters(Model, _context.ProjectInfos, _context.ProjectCaseManager.CurrentCase.ScageProject.WallMaterial));
        }

        /// <summary>
        /// Validation runs with false before the notifications below, so bound fields re-read
        /// values after validation has run.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            _observableModel.Validate(false);

            OnPropertyChanged(nameof(SteelPositionFromEdge));
            OnPropertyChanged(nameof(SteelSlsAllowedStress));
            OnPropertyChanged(nameof(SelectedMaxRatioRegulatoryScope));
            OnPropertyChanged(nameof(SelectedMinRatioRegulatoryScope));
            OnPropertyChanged(nameof(ShowMaxRatio));
            OnPropertyChanged(nameof(ShowMinRatio));
            OnPropertyChanged(nameof(MaxRatio));
            OnPropertyChanged(nameof(MinRatio));
            OnPropertyChanged(nameof(RatioSteelNumberOfValues));

            OnPropertyChanged(nameof(UnitSystem));
            OnPropertyChanged(nameof(LengthUnit));
            OnPropertyChanged(nameof(PressureUnit));

            OnPropertyChanged(nameof(Diameters));
            foreach (var d in Diameters)
                d.Refresh();
        }

        #endregion IDataViewModelBased

        #region DisposeBase

        /// <summary>
        /// Disposes every diameter view model, and the observable model only when it implements
        /// IDisposable.
        /// </summary>
        protected override void ManagedDispose()
        {
            base.ManagedDispose();

            foreach (var d in Diameters)
                d.Dispose();

            if (_observableModel is IDisposable disposable)
                disposable.Dispose();
        }

        #endregion DisposeBase

        #endregion Override
    }
}
