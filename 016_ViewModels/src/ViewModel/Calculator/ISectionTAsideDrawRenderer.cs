namespace ViewModels.ViewModel.Calculator
{
    /// <summary>
    /// Section sketch renderer of the T-section.
    /// </summary>
    public interface ISectionTAsideDrawRenderer : IAsideDrawRenderer
    {
    }
}
