/*
 * Exposes the circular pile preliminary-design search parameters to the view: a list of diameters,
 * three steel-ratio scope choices with their custom value fields, and other steel inputs. Model is
 * read fresh from the current case on every access. An observable wrapper, built in the
 * constructor and re-pointed in SetDatas, carries the editable numeric fields and their
 * validation. Diameter commands change the model list first, then rebuild the child view-models
 * from it, then broadcast a DataChangedMessage; scope setters store their value through
 * StackEnumUndo, raise notifications and send the same message, while Refresh re-validates and
 * re-raises every bound property.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Providers.DataFormater;
using Providers.Validation.ModelValidation.CircularPreliminaryDesign;
using ScageBusinessLibrary;
using ScageBusinessLibrary.PreliminaryDesign;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.ObservableModels.CircularPreliminaryDesign;

namespace ViewModels.ViewModel.CircularPreliminaryDesign
{
    public class PilePreliminaryDesignSearchParametersViewModel
        : UndoableDataVm<IScageFile>, IPilePreliminaryDesignSearchParametersViewModel
    {

        /// <summary>
        /// Not cached, so after the file or current case changes it resolves to the new case's
        /// parameters without any rebinding here.
        /// </summary>
        private ICircularPreliminaryDesignResearchParameters Model => _context.ProjectCaseManager.CurrentCase.ScageProject.CircularPreliminaryDesign.CircularPreliminaryDesignResearchParameters;
        /// <summary>
        /// Kept for the view-model's lifetime; SetDatas swaps its model and validator rather than
        /// replacing the wrapper.
        /// </summary>
        private readonly IObversableCircularPreliminaryDesignResearchParameters _observableModel;

        /// <summary>
        /// Holds one child view-model per entry of Model.DiameterItems, in model order, and is only
        /// rebuilt wholesale by RefreshDiameterList.
        /// </summary>
        public ObservableCollection<IPilePreliminaryDesignDiameterViewModel> Diameters { get; } = [];
        /// <summary>
        /// Personalized is the choice that makes the matching custom value field visible through
        /// the Show flags.
        /// </summary>
        public ObservableCollection<EnumSteelRatioType> RegulatoryScopeList { get; } = [EnumSteelRatioType.NFP94262, EnumSteelRatioType.Personalized];

        private ICommand? _addDiameterCommand;
        public ICommand AddDiameterCommand
        {
            get
            {
                // Created once and cached. Adding a default Diameter to the model and then
                // rebuilding from the model gives the new item its own child view-model alongside
                // the rest.
                _addDiameterCommand ??= new RelayCommand(() =>
                {
                    var newDiameterModel = new Diameter();
                    Model.DiameterItems.Add(newDiameterModel);

                    RefreshDiameterList();
                    OnPropertyChanged(nameof(Diameters));
                    RefreshValues();
                });
                return _addDiameterCommand;
            }
        }

        public ICommand? _removeDiameterCommand;
        public ICommand RemoveDiameterCommand
        {
            get
            {
                // The child is disposed before its model item is removed. The rebuild then
                // disposes and recreates every remaining child, so with three diameters, removing
                // one leaves two new child view-models.
                _removeDiameterCommand ??= new RelayCommand<IPilePreliminaryDesignDiameterViewModel>(x =>
                {
                    x.Dispose();
                    Model.DiameterItems.Remove(x.Diameter);

                    RefreshDiameterList();
                    OnPropertyChanged(nameof(Diameters));
                    RefreshValues();
                });
                return _removeDiameterCommand;
            }
        }

        // Longitudinal Max
        public string SelectedLongitudinalMaxRegulatoryScopeName => LocalizationProvider.Get($"{nameof(EnumSteelRatioType)}_{SelectedLongitudinalMaxRegulatoryScope}");
        public EnumSteelRatioType SelectedLongitudinalMaxRegulatoryScope
        {
            get => Model.MaximumLongitudinalSteelRatioType;
            set
            {
                // The value returned by StackEnumUndo, not the raw setter value, is what the model
                // receives, and it is tagged with this property's name.
                Model.MaximumLongitudinalSteelRatioType = StackEnumUndo(value, Model.MaximumLongitudinalSteelRatioType, nameof(SelectedLongitudinalMaxRegulatoryScope));
                OnPropertyChanged(nameof(SelectedLongitudinalMaxRegulatoryScope));
                // The visibility flag depends on the scope, so it must be re-raised or the custom
                // ratio field would not appear or hide when the scope changes.
                OnPropertyChanged(nameof(ShowLongitudinalRatioSteelMax));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.PilePreliminaryDesign));
            }
        }
        public IObservableProperty<double> LongitudinalRatioSteelMax => _observableModel.LongitudinalRatioSteelMax;
        /// <summary>
        /// Only the Personalized scope shows the custom maximum; NFP94262 hides it.
        /// </summary>
        public bool ShowLongitudinalRatioSteelMax => Model.MaximumLongitudinalSteelRatioType == EnumSteelRatioType.Personalized;

        // Longitudinal Min
        public string SelectedLongitudinalMinRegulatoryScopeName => LocalizationProvider.Get($"{nameof(EnumSteelRatioType)}_{SelectedLongitudinalMinRegulatoryScope}");
        public EnumSteelRatioType SelectedLongitudinalMinRegulatoryScope
        {
            get => Model.MinimumLongitudinalSteelRatioType;
            set
            {
                Model.MinimumLongitudinalSteelRatioType = StackEnumUndo(value, Model.MinimumLongitudinalSteelRatioType, nameof(SelectedLongitudinalMinRegulatoryScope));
                OnPropertyChanged(nameof(SelectedLongitudinalMinRegulatoryScope));
                OnPropertyChanged(nameof(ShowLongitudinalRatioSteelMin));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.PilePreliminaryDesign));
            }
        }
        public IObservableProperty<double> LongitudinalRatioSteelMin => _observableModel.LongitudinalRatioSteelMin;
        /// <summary>
        /// Only the Personalized scope shows the custom minimum.
        /// </summary>
        public bool ShowLongitudinalRatioSteelMin => Model.MinimumLongitudinalSteelRatioType == EnumSteelRatioType.Personalized;

        // Transversal Min
        public string SelectedTransversalMinRegulatoryScopeName => LocalizationProvider.Get($"{nameof(EnumSteelRatioType)}_{SelectedTransversalMinRegulatoryScope}");
        public EnumSteelRatioType SelectedTransversalMinRegulatoryScope
        {
            get => Model.MinimumTransversalSteelRatioType;
            set
            {
                Model.MinimumTransversalSteelRatioType = StackEnumUndo(value, Model.MinimumTransversalSteelRatioType, nameof(SelectedTransversalMinRegulatoryScope));
                OnPropertyChanged(nameof(SelectedTransversalMinRegulatoryScope));
                OnPropertyChanged(nameof(ShowTransversalRatioSteelMin));
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.PilePreliminaryDesign));
            }
        }
        public IObservableProperty<double> TransversalRatioMin => _observableModel.TransversalRatioMin;
        /// <summary>
        /// Only the Personalized scope shows the custom transversal minimum.
        /// </summary>
        public bool ShowTransversalRatioSteelMin => Model.MinimumTransversalSteelRatioType == EnumSteelRatioType.Personalized;

        // Others
        public IObservableProperty<Length> SteelPositionFromEdge => _observableModel.SteelPositionFromEdge;
        public IObservableProperty<Pressure> SteelSlsAllowedStress => _observableModel.SteelSlsAllowedStress;
        public IObservableProperty<int> RatioSteelNumberOfValues => _observableModel.RatioSteelNumberOfValues;

        public EnumUnitSystem UnitSystem => _context.ProjectInfos.UnitSystem;
        /// <summary>
        /// Falls back to an empty string when the formatter has no unit for the project's unit
        /// system.
        /// </summary>
        public string LengthUnit => MeterLengthDataFormater.GetUnit(_context.ProjectInfos.UnitSystem) ?? "";
        public string PressureUnit => PressureDataFormater.GetUnit(_context.ProjectInfos.UnitSystem) ?? "";

        public PilePreliminaryDesignSearchParametersViewModel(IScageFile context)
            : base(context)
        {
            // RefreshValues is passed as the wrapper's callback, so edits made through it
            // broadcast the data-changed message. The validator is built from the model, the
            // project info and the current case's wall material. Diameters is not filled here and
            // stays empty until SetDatas or a diameter command runs.
            _observableModel = new ObversableCircularPreliminaryDesignResearchParameters(Model, RefreshValues,
                new ValidatableCircularPreliminaryDesignResearchParameters(Model,
                context.ProjectInfos, context.ProjectCaseManager.CurrentCase.ScageProject.WallMaterial));
        }

        /// <summary>
        /// Old children are disposed before clearing. Each new child gets
        /// DataChangedType.PilePreliminaryDesign and this view-model's UndoRootValue, so its edits
        /// share the same undo root.
        /// </summary>
        private void RefreshDiameterList()
        {
            foreach (var diameterVm in Diameters)
            {
                diameterVm.Dispose();
            }
            Diameters.Clear();
            foreach (var diameter in Model.DiameterItems)
            {
                Diameters.Add(new PilePreliminaryDesignDiameterViewModel(_context, diameter, DataChangedType.PilePreliminaryDesign) { UndoRootValue = UndoRootValue });
            }
        }

        /// <summary>
        /// Shared by the wrapper callback and both diameter commands, so any parameter change sends
        /// one PilePreliminaryDesign data-changed message.
        /// </summary>
        private void RefreshValues()
        {
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.PilePreliminaryDesign));
        }

        /// <summary>
        /// The base call comes first so that _context, and therefore Model, refers to the new file
        /// before the list is rebuilt and the wrapper is given a fresh validator.
        /// </summary>
        public override void SetDatas(IScageFile scageFile)
        {
            base.SetDatas(scageFile);
            RefreshDiameterList();
            _observableModel.SetModel(Model, new ValidatableCircularPreliminaryDesignResearchParameters(Model,
                _context.ProjectInfos, _context.ProjectCaseManager.CurrentCase.ScageProject.WallMaterial));
        }

        /// <summary>
        /// Because Model is resolved live, re-raising each property name is enough for bindings to
        /// pick up new values; each child then refreshes itself.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            _observableModel.Validate(false);
            OnPropertyChanged(nameof(SelectedLongitudinalMaxRegulatoryScope));
            OnPropertyChanged(nameof(SelectedLongitudinalMinRegulatoryScope));
            OnPropertyChanged(nameof(SelectedTransversalMinRegulatoryScope));
            OnPropertyChanged(nameof(SteelPositionFromEdge));
            OnPropertyChanged(nameof(SteelSlsAllowedStress));
            OnPropertyChanged(nameof(LongitudinalRatioSteelMax));
            OnPropertyChanged(nameof(LongitudinalRatioSteelMin));
            OnPropertyChanged(nameof(TransversalRatioMin));
            OnPropertyChanged(nameof(RatioSteelNumberOfValues));
            OnPropertyChanged(nameof(ShowLongitudinalRatioSteelMax));
            OnPropertyChanged(nameof(ShowLongitudinalRatioSteelMin));
            OnPropertyChanged(nameof(ShowTransversalRatioSteelMin));
            OnPropertyChanged(nameof(UnitSystem));
            OnPropertyChanged(nameof(LengthUnit));
            OnPropertyChanged(nameof(PressureUnit));
            OnPropertyChanged(nameof(Diameters));
            foreach (var diameterVm in Diameters)
            {
                diameterVm.Refresh();
            }
        }
        /// <summary>
        /// Releases every child and, if it implements IDisposable, the observable wrapper.
        /// </summary>
        protected override void ManagedDispose()
        {
            base.ManagedDispose();
            foreach (var diameterVm in Diameters)
            {
                diameterVm.Dispose();
            }
            (_observableModel as IDisposable)?.Dispose();
        }
    }
}
