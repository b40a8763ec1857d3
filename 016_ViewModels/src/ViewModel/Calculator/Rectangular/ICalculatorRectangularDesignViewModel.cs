/*
 * Declares the rectangular calculator design view model; it adds no members to
 * IRectangularDesignViewModel.
 */
using ScageBusinessLibrary.Wall;
using ViewModels.ViewModel.Data;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Shared.Rectangular;
namespace ViewModels.ViewModel.Calculator.Rectangular;

public interface ICalculatorRectangularDesignViewModel : IRectangularDesignViewModel
{
}
