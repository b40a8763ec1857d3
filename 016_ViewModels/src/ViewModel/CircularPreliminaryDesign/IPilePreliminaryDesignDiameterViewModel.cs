using ScageBusinessLibrary.PreliminaryDesign;
using SydeNo.ObservableObjects;
using UnitsNet;
using ViewModels.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

/// <summary>
///     A pile diameter of the preliminary design
/// </summary>
public interface IPilePreliminaryDesignDiameterViewModel : IDataViewModelBased
{
	/// <summary>
	///     Gets the model bussiness library
	/// </summary>
	IDiameter Diameter { get; }
	/// <summary>
	///     Value of the diameter
	/// </summary>
	IObservableProperty<Length> Value { get; }
}
