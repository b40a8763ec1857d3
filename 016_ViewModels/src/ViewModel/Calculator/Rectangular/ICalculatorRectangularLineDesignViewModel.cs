using ViewModels.ViewModel.Data;

namespace ViewModels.ViewModel.Calculator.Rectangular
{
    /// <summary>
    /// Design line of the rectangular section calculator.
    /// </summary>
    public interface ICalculatorRectangularLineDesignViewModel : IRectangularLineDesignViewModel
    {
    }
}
