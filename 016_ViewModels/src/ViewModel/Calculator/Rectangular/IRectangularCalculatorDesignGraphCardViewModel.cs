namespace ViewModels.ViewModel.Calculator.Rectangular
{
    /// <summary>
    /// Design graph card of the rectangular section calculator.
    /// </summary>
    public interface IRectangularCalculatorDesignGraphCardViewModel : IRectangularDesignGraphCardViewModel
    {
    }
}
