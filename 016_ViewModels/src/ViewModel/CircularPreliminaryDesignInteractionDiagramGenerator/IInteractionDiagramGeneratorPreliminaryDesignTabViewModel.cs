/*
 * Declares the top view model of the interaction diagram generator tab. To its base interfaces it
 * adds settable search parameters and results view models and a ReloadResultsSync method.
 */
using Common;
using ScageBusinessLibrary.Results.Circular;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;

/// <summary>
///     Top view model of the interaction diagram generator tab
/// </summary>
public interface IInteractionDiagramGeneratorPreliminaryDesignTabViewModel : IDataViewModelBased, IContainsResultViewModel
{
	IInteractionDiagramGeneratorPreliminaryDesignSearchParametersViewModel SearchParameters { get; set; }
	IInteractionDiagramGeneratorPreliminaryDesignResultViewModel Results { get; set; }

	void ReloadResultsSync();
}
