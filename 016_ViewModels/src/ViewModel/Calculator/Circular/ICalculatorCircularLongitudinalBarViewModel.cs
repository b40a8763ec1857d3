using ViewModels.ViewModel.CircularCage;

namespace ViewModels.ViewModel.Calculator.Circular
{
    /// <summary>
    /// Longitudinal bar editor of the circular section calculator.
    /// </summary>
    public interface ICalculatorCircularLongitudinalBarViewModel : ICircularLongitudinalBarViewModel
    {
    }
}
