/*
 * Declares the top view model of the pile preliminary design tab. It links settable search
 * parameters and results view models with an editable torsor list and its add, remove and
 * duplicate commands. It also exposes force and torque unit labels, import progress state and
 * ReloadResultsSync.
 */
using Common;
using System.Windows.Input;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

/// <summary>
///     Top view model of the pile preliminary design tab
/// </summary>
public interface IPilePreliminaryDesignTabViewModel : IDataViewModelBased, IContainsResultViewModel
{
	IPilePreliminaryDesignSearchParametersViewModel SearchParameters { get; set; }
	IPilePreliminaryDesignResultViewModel Results { get; set; }

	RangeObservableCollection<IPilePreliminaryDesignTorsorViewModel> TorsorList { get; }

	string ForceUnit { get; }
	string TorqueUnit { get; }

	bool IsImporting { get; }
	double ImportProgress { get; }
	ICommand AddLineCommand { get; }
	ICommand RemoveLineCommand { get; }
	ICommand DuplicateLineCommand { get; }

	void ReloadResultsSync();
}
