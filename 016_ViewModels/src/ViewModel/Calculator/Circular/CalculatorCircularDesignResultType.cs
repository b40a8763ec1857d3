/*
 * Lists the result kinds of a circular design and, for bending, its two views.
 */
using ViewModels.ViewModel.Calculator.Circular;
namespace ViewModels.ViewModel.Calculator.Circular;

public enum CalculatorCircularDesignResultType
{
	Bending,
	Shear,
	CrackOpening
}

public enum CalculatorCircularDesignBendingResultType
{
	InteractionDiagram,
	SlsStress
}
