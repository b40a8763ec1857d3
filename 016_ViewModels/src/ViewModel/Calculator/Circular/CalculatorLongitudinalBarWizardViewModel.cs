/*
 * Specializes the longitudinal bar creation wizard for the calculator. It takes the calculation
 * parameters from the calculator and the minimal distance to the wall from the circular design
 * parameters passed in at construction.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using ViewModels.Messages;
using LongitudinalBarWizardViewModel = ViewModels.ViewModel.CircularCage.LongitudinalBarWizardViewModel;

namespace ViewModels.ViewModel.Calculator.Circular
{
    public class CalculatorLongitudinalBarWizardViewModel : LongitudinalBarWizardViewModel,
        ICalculatorLongitudinalBarWizardViewModel
    {
        protected readonly ICircularDesignParameters _designParameters;

        public CalculatorLongitudinalBarWizardViewModel(IScageFile context, ICircularDesignParameters designParameters) : base(context)
        {
            _designParameters = designParameters;
        }

        /// <summary>
        /// The value is read from the context on each access, so it follows the calculator's
        /// current parameters.
        /// </summary>
        protected override ICalculationParameters CalcParameters => _context.ReinforcedConcreteCalculator.CalculationParameters;

        /// <summary>
        /// The value is fetched on every call, never cached, so edits to the design parameters take
        /// effect right away.
        /// </summary>
        protected override Length GetMinimalDistanceWithWall()
        {
            return _designParameters.MinimalDistanceWithWall;
        }
    }
}
