using System.Collections.ObjectModel;
using ScageBusinessLibrary.CircularCage;
using SydeNo.ObservableObjects;
using UnitsNet;
using ViewModels.Shared;
namespace ViewModels.ViewModel.CircularCage;

/// <summary>
///     Longitudinal bars of a circular cage element
/// </summary>
public interface ICircularLongitudinalBarViewModel : IDataViewModelBased
{
	/// <summary>
	///     Business model of the longitudinal bars
	/// </summary>
	ICircularLongitudinalBar LongitudinalBar { get; }

	/// <summary>
	///     Number of bars
	/// </summary>
	int BarCount { get; }

	/// <summary>
	///     Bars height
	/// </summary>
	Length Height { get; }

	/// <summary>
	/// Top and bottom levels of the bars.
	/// </summary>
	IObservableProperty<Length> Ztop { get; }

	IObservableProperty<Length> Zbottom { get; }

	/// <summary>
	///     Unit of length
	/// </summary>
	string LengthUnit { get; }

	/// <summary>
	/// Centimeters are exposed apart from the general length unit, for small dimensions.
	/// </summary>
	string CentimeterLengthUnit { get; }

	/// <summary>
	///     List of positioned bar types
	/// </summary>
	ObservableCollection<IPositionedBarTypeViewModel> BarItems { get; }

	/// <summary>
	/// Formatted validation messages shown with IsValid.
	/// </summary>
	string Errors { get; }

	/// <summary>
	/// Drives whether the bar set is accepted.
	/// </summary>
	bool IsValid { get; }
}
