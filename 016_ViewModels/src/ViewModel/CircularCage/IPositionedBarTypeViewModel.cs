using SydeNo.ObservableObjects;
using UnitsNet;
using ViewModels.Shared;
namespace ViewModels.ViewModel.CircularCage;

/// <summary>
///     A positioned bar type gives instructions to draw a line of bars between two transversal zone
/// </summary>
public interface IPositionedBarTypeViewModel : IDataViewModelBased
{
	/// <summary>
	///     Line number
	/// </summary>
	int Number { get; }

	/// <summary>
	///     Distance between the edge of the section and the longitudinal bars
	/// </summary>
	IObservableProperty<Length> EdgeDistance { get; }

	/// <summary>
	///     Angle of the first bar
	/// </summary>
	IObservableProperty<Angle> Alpha { get; }

	/// <summary>
	///     Type of the bars to draw
	/// </summary>
	string BarType { get; set; }
}
