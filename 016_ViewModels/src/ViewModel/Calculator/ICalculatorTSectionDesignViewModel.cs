/*
 * Declares the T-section design view model, adding a settable IsReadOnly and a get-only
 * IsNotReadOnly.
 */
using ScageBusinessLibrary.Wall;
using ViewModels.ViewModel.Data;
using ViewModels.ViewModel.Shared;
namespace ViewModels.ViewModel.Calculator;

public interface ICalculatorTSectionDesignViewModel : IDesignViewModel<ISectionCalculationParameters, ITSectionLineDesignViewModel>
{
	bool IsReadOnly { get; set; }
	bool IsNotReadOnly { get; }
}
