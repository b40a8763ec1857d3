/*
 * Declares one row of the pile preliminary design synthesis table, wrapping a pile analysis result
 * with display strings and an IsThereASolution flag.
 */
using ScageBusinessLibrary.Results.Circular;
using ViewModels.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

/// <summary>
///     Line of the pile preliminary design synthesis table
/// </summary>
public interface IPilePreliminaryDesignSynthesisLineViewModel : IDataViewModelBased
{
	ICircularPreliminaryDesignPileAnalysisResults Line { get; }

	string PileName { get; }
	string Diameter { get; }
	string LongitudinalSteelSection { get; }
	string LongitudinalSteelRatio { get; }
	string TransversalSteelSection { get; }
	bool IsThereASolution { get; }
}
