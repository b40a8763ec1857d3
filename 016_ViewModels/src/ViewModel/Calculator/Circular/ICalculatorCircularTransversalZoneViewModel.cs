using ViewModels.ViewModel.CircularCage;

namespace ViewModels.ViewModel.Calculator.Circular
{
    /// <summary>
    /// Transversal zone editor of the circular section calculator.
    /// </summary>
    public interface ICalculatorCircularTransversalZoneViewModel : ICircularTransversalZoneViewModel
    {
    }
}
