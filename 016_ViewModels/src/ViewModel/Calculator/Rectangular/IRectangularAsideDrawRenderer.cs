namespace ViewModels.ViewModel.Calculator.Rectangular
{
    /// <summary>
    /// Section sketch renderer of the rectangular section.
    /// </summary>
    public interface IRectangularAsideDrawRenderer : IAsideDrawRenderer
    {
    }
}
