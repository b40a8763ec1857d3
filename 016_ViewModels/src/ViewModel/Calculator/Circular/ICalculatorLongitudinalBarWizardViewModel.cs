using ViewModels.ViewModel.CircularCage;

namespace ViewModels.ViewModel.Calculator.Circular
{
    /// <summary>
    /// Longitudinal bar wizard of the circular section calculator.
    /// </summary>
    public interface ICalculatorLongitudinalBarWizardViewModel : ILongitudinalBarWizardViewModel
    {
    }
}
