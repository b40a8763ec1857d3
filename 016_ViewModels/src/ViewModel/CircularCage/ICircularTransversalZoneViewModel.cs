using System.Collections.ObjectModel;
using ScageBusinessLibrary.CircularCage;
using SydeNo.ObservableObjects;
using UnitsNet;
using ViewModels.Shared;
using ViewModels.ViewModel.Cage;
namespace ViewModels.ViewModel.CircularCage;

/// <summary>
///     Transversal zone of a circular cage element
/// </summary>
public interface ICircularTransversalZoneViewModel : IDataViewModelBased, IValidationReport
{
	/// <summary>
	///     Business model of the transversal zone
	/// </summary>
	ICircularTransversalZone TransversalZone { get; }

	/// <summary>
	///     Transversal zone top position
	/// </summary>
	IObservableProperty<Length> Ztop { get; }

	/// <summary>
	///     Spacing between levels
	/// </summary>
	IObservableProperty<Length> Spacing { get; }

	/// <summary>
	/// Number of levels, as display text.
	/// </summary>
	string LevelsCountText { get; }

	/// <summary>
	/// Choices offered for SelectedNumberOfBars.
	/// </summary>
	ObservableCollection<int> NumberOfBarsValues { get; }

	int SelectedNumberOfBars { get; set; }

	/// <summary>
	///     List of bar types
	/// </summary>
	ObservableCollection<string> BarTypes { get; }

	/// <summary>
	/// Read only here; BarTypes lists the available choices.
	/// </summary>
	string BarType { get; }
}
