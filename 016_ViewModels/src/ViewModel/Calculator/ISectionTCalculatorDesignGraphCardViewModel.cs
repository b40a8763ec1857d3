using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator
{
    /// <summary>
    /// Design graph card of the T-section calculator.
    /// </summary>
    public interface ISectionTCalculatorDesignGraphCardViewModel : IDesignGraphCardViewModel
    {
    }
}
