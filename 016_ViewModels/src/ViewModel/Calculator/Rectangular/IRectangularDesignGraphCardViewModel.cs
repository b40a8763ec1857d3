using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator.Rectangular
{
    /// <summary>
    /// Design graph card of a rectangular section.
    /// </summary>
    public interface IRectangularDesignGraphCardViewModel : IDesignGraphCardViewModel
    {
    }
}
