using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator
{
    /// <summary>
    /// Partial factors card of the section calculator (factors of the calculator's own material).
    /// </summary>
    public interface IPartialFactorCalculatorViewModel : IPartialFactorViewModel
    {
    }
}
