/*
 * Adapts the circular-cage longitudinal bar editor to the reinforced-concrete calculator. The
 * calculator's design parameters supply the minimal distance to the wall, and the calculator's
 * calculation parameters are used for validation. Edits are not handled locally: they are
 * broadcast as a DataChangedCalculatorMessage. The constructor stores the design parameters and
 * builds the calculator-specific creation wizard before it calls InitBars, and ManagedDispose
 * disposes that wizard after the base cleanup.
 */
using CommunityToolkit.Mvvm.Messaging;
using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using ViewModels.Messages;
using ObservableCircularLongitudinalBar = ViewModels.ObservableModels.CircularCage.ObservableCircularLongitudinalBar;
using ValidatableCircularLongitudinalBar = Providers.Validation.ModelValidation.CircularCage.ValidatableCircularLongitudinalBar;
using CircularLongitudinalBarViewModel = ViewModels.ViewModel.CircularCage.CircularLongitudinalBarViewModel;
using IPositionedBarTypeViewModel = ViewModels.ViewModel.CircularCage.IPositionedBarTypeViewModel;

namespace ViewModels.ViewModel.Calculator.Circular
{
    public class CalculatorCircularLongitudinalBarViewModel : CircularLongitudinalBarViewModel,
        ICalculatorCircularLongitudinalBarViewModel
    {
        private readonly ICircularDesignParameters _designParameters;

        public CalculatorCircularLongitudinalBarViewModel(ICircularDesignParameters designParameters,
            ICircularLongitudinalBar longitudinalBar, IScageFile scageFile, Func<CircularLongitudinalBarViewModel, bool> isSelected) : base(
            longitudinalBar, scageFile, isSelected)
        {
            // Assigned before InitBars runs, because the overrides below (CreateLine,
            // GetMinimalDistanceWithWall and the validator lambda) all read it.
            _designParameters = designParameters;
            CreationWizard = new CalculatorLongitudinalBarWizardViewModel(scageFile, designParameters);
            InitBars();
        }

        protected override void CreateObservableBar()
        {
            // The observable bar reports changes through Notify and is validated against the
            // calculator's calculation parameters.
            _longitudinalBar =
                new ObservableCircularLongitudinalBar(LongitudinalBar, Notify,
                    new ValidatableCircularLongitudinalBar(LongitudinalBar,
                        ProjectInfos,
                        _context.ReinforcedConcreteCalculator.CalculationParameters,
                        () => _designParameters.MinimalDistanceWithWall
                        ,
                        () => false
                        ));
        }

        protected override IPositionedBarTypeViewModel CreateLine(IPositionedBarType fromParams)
        {
            // Each new line is numbered after the existing items, so with two bar items the new
            // line gets number 3. It shares UndoRootValue so its edits join the same undo history.
            return new CalculatorPositionedBarTypeViewModel(BarItems.Count + 1,
                fromParams, _designParameters, _context)
            {
                UndoRootValue = UndoRootValue
            };
        }

        public override void Notify()
        {
            // Every change is published on the messenger from the service locator, rather than
            // being handled in place.
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedCalculatorMessage());
        }

        protected override ICalculationParameters CalcParameters => _context.ReinforcedConcreteCalculator.CalculationParameters;

        protected override Length GetMinimalDistanceWithWall()
        {
            return _designParameters.MinimalDistanceWithWall;
        }

        protected override void ManagedDispose()
        {
            base.ManagedDispose();
            CreationWizard.Dispose();
        }
    }
}
