/*
 * Provides the row view model for one circular load section in the calculator. It exposes the ULS
 * and SLS inputs through an observable, validated wrapper whose edits broadcast a
 * DataChangedCalculatorMessage. It also gives formatted SLS stresses and crack width and pass/fail
 * flags from LoadsSectionResult, which is assigned from outside. ResetResult builds the detailed
 * result view from that result, and Refresh raises change notifications for every displayed value
 * and then refreshes that result view.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using Providers.DataFormater;
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Wall;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.ObservableModels;

namespace ViewModels.ViewModel.Calculator.Circular
{
    public class CircularLoadViewModel : UndoableDataVm<IScageFile>, ICircularLoadViewModel
    {
        private readonly IObservableCircularLoadsSection _observableLoadSection;
        private readonly ICircularDesignParameters _designParameters;

        public CircularLoadViewModel(int lineNb, IScageFile scageFile, ICircularLoadsSection param, ICircularDesignParameters designParameters) : base(scageFile)
        {
            LoadsSection = param;
            _designParameters = designParameters;
            // The row number is written into the model itself, so the section's Number follows the
            // row's position.
            LoadsSection.Number = lineNb;
            // The observable wrapper reports each edit through Notify, and its validator checks
            // only this load section.
            _observableLoadSection = new ObservableCircularLoadsSection(
                param, Notify,
                new ValidatableCircularLoadSection(
                    param));
        }

        private IProjectInfos ProjectInfos => _context.ProjectInfos;

        public ScageBusinessLibrary.Loads.ICircularLoadsSection LoadsSection { get; }
        public ICircularLoadSectionResult? LoadsSectionResult { get; set; }
        public int Number => LoadsSection.Number;

        public IObservableProperty<Force> NUls => _observableLoadSection.NUls;
        public IObservableProperty<Torque> MxUls => _observableLoadSection.MxUls;
        public IObservableProperty<Torque> MyUls => _observableLoadSection.MyUls;
        public IObservableProperty<Force> VxUls => _observableLoadSection.VxUls;
        public IObservableProperty<Force> VyUls => _observableLoadSection.VyUls;
        public IObservableProperty<Force> NSls => _observableLoadSection.NSls;
        public IObservableProperty<Torque> MxSls => _observableLoadSection.MxSls;
        public IObservableProperty<Torque> MySls => _observableLoadSection.MySls;

        /// <summary>
        /// Empty until a result exists. Otherwise the concrete stress is formatted as megapascal
        /// pressure in the project's unit system with two decimals.
        /// </summary>
        public string SigmaC =>
            LoadsSectionResult == null
                ? ""
                : DataFormatter.Formater<Pressure>(LoadsSectionResult.SlsCircularResults.ConcreteStress,
                    EnumDataFormat.MegaPascalPressure).Get(ProjectInfos.UnitSystem, "{0:0.00}");
        /// <summary>
        /// The steel stress is shown as a magnitude: a result of -215.3 MPa is formatted from 215.3
        /// MPa.
        /// </summary>
        public string SigmaS =>
            LoadsSectionResult == null
                ? ""
                : DataFormatter
                    .Formater<Pressure>(
                        Pressure.FromMegapascals(Math.Abs(LoadsSectionResult.SlsCircularResults.SteelStress.Megapascals)),
                        EnumDataFormat.MegaPascalPressure).Get(ProjectInfos.UnitSystem, "{0:0.00}");
        /// <summary>
        /// Empty when there is no result or no crack side result. Otherwise the crack width is
        /// formatted as a millimetre length with two decimals.
        /// </summary>
        public string Wk => LoadsSectionResult?.SlsCircularResults.SlsCrackSideResults == null
            ? ""
            : DataFormatter.Formater<Length>(LoadsSectionResult.SlsCircularResults.SlsCrackSideResults.Wk,
                EnumDataFormat.MilimeterLength).Get(ProjectInfos.UnitSystem, "{0:0.00}");
        /// <summary>
        /// Each check is false when no result has been computed.
        /// </summary>
        public bool CheckUlsBending => LoadsSectionResult?.UlsCircularResults.IsValid ?? false;
        public bool CheckUlsShear => LoadsSectionResult?.UlsCircularResults.UlsShearResults.IsValid ?? false;
        public bool CheckSls => LoadsSectionResult?.SlsCircularResults.IsValid ?? false;
        public EnumUnitSystem UnitSystem => _context.ProjectInfos.UnitSystem;

        public ICalculatorCircularLoadResultViewModel? Result { get; set; }

        /// <summary>
        /// Called when the row is selected. It builds a new result view from the current result and
        /// the design parameters, or clears it when there is no result.
        /// </summary>
        public void ResetResult()
        {
            if (LoadsSectionResult == null)
            {
                Result = null;
                return;
            }

            Result = new CalculatorCircularLoadResultViewModel(_context, LoadsSectionResult, _designParameters);
        }

        public void Notify()
        {
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedCalculatorMessage());
        }

        public override void Refresh()
        {
            base.Refresh();

            OnPropertyChanged(nameof(UnitSystem));
            OnPropertyChanged(nameof(Number));
            OnPropertyChanged(nameof(NUls));
            OnPropertyChanged(nameof(MxUls));
            OnPropertyChanged(nameof(MyUls));
            OnPropertyChanged(nameof(VxUls));
            OnPropertyChanged(nameof(VyUls));
            OnPropertyChanged(nameof(NSls));
            OnPropertyChanged(nameof(MxSls));
            OnPropertyChanged(nameof(MySls));
            OnPropertyChanged(nameof(SigmaC));
            OnPropertyChanged(nameof(SigmaS));
            OnPropertyChanged(nameof(Wk));
            OnPropertyChanged(nameof(CheckUlsBending));
            OnPropertyChanged(nameof(CheckUlsShear));
            OnPropertyChanged(nameof(CheckSls));

            // The result view is refreshed before its own change notice is raised, so bound views
            // see its updated state.
            Result?.Refresh();
            OnPropertyChanged(nameof(Result));
        }

        protected override void ManagedDispose()
        {
            base.ManagedDispose();
            // The result view is owned by this row and disposed with it.
            Result?.Dispose();
        }
    }
}
