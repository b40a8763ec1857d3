using ViewModels.ViewModel.CircularCage;

namespace ViewModels.ViewModel.Calculator.Circular
{
    /// <summary>
    /// Positioned bar type line of the circular section calculator.
    /// </summary>
    public interface ICalculatorPositionedBarTypeViewModel : IPositionedBarTypeViewModel
    {
    }
}
