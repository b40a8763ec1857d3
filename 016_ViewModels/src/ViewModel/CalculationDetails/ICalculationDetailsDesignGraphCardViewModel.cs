using ViewModels.ViewModel.Calculator.Rectangular;

namespace ViewModels.ViewModel.CalculationDetails
{
    /// <summary>
    /// Design graph card of the calculation details page.
    /// </summary>
    public interface ICalculationDetailsDesignGraphCardViewModel : IRectangularDesignGraphCardViewModel
    {
    }
}
