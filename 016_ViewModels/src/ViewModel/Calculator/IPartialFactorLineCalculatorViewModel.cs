using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator
{
    /// <summary>
    /// Partial factors line of the section calculator.
    /// </summary>
    public interface IPartialFactorLineCalculatorViewModel : IPartialFactorLineViewModel
    {
    }
}
