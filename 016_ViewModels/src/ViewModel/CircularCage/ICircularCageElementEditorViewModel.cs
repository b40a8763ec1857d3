using Common;
using ScageBusinessLibrary.CircularCage;
using SydeNo.ObservableObjects;
using UnitsNet;
using ViewModels.Shared;
namespace ViewModels.ViewModel.CircularCage;

/// <summary>
///     A cage element editor contains longitudinal bars collection view model and transversal zones collection view model
/// </summary>
public interface ICircularCageElementEditorViewModel : IDataViewModelBased
{
	/// <summary>
	///     ScageBussinessLibrary cage element
	/// </summary>
	ICircularCageElement Element { get; }

	/// <summary>
	///     Element number
	/// </summary>
	int Number { get; }

	/// <summary>
	///     Element top position
	/// </summary>
	IObservableProperty<Length> Ztop { get; }

	/// <summary>
	///     Element bottom position
	/// </summary>
	IObservableProperty<Length> Zbottom { get; }

	/// <summary>
	///     Element height
	/// </summary>
	Length Height { get; }

	/// <summary>
	///     Element total mass
	/// </summary>
	Mass TotalMass { get; }

	/// <summary>
	///     Unit of length
	/// </summary>
	string LengthUnit { get; }

	/// <summary>
	///     List of longitudinal bars of the element
	/// </summary>
	RangeObservableCollection<ICircularLongitudinalBarViewModel> LongitudinalBars { get; set; }

	/// <summary>
	///     Number of longitudinal bars
	/// </summary>
	string LongitudinalBarsCount { get; }

	/// <summary>
	///     Current longitudinal bars
	/// </summary>
	ICircularLongitudinalBarViewModel CurrentLongitudinalBar { get; set; }

	/// <summary>
	///     List of transversal zones of the element
	/// </summary>
	RangeObservableCollection<ICircularTransversalZoneViewModel> TransversalZones { get; set; }

	/// <summary>
	///     Number of transversal zones
	/// </summary>
	string TransversalZonesCount { get; }

	/// <summary>
	///     Current transversal zone
	/// </summary>
	ICircularTransversalZoneViewModel CurrentTransversalZone { get; set; }

	/// <summary>
	///     Refresh selection
	/// </summary>
	void RefreshSelection();
}
