using DynamicData.Binding;
using SydeNo.ObservableObjects;
using UnitsNet;
using ViewModels.Shared;
namespace ViewModels.ViewModel.CircularCage;

/// <summary>
///     View model of a circular geometry editor
/// </summary>
public interface ICircularCageEditorViewModel : IDataViewModelBased
{
	/// <summary>
	///     Unit of length
	/// </summary>
	string LengthUnit { get; }

	/// <summary>
	/// Centimeters are exposed apart from the general length unit, for small dimensions.
	/// </summary>
	string CentimeterLengthUnit { get; }

	/// <summary>
	///     Unit of mass
	/// </summary>
	string MassUnit { get; }

	/// <summary>
	///     Minimum distance between transversal zones for levels penmission
	/// </summary>
	IObservableProperty<Length> MinimalDistanceBetweenTransversalZoneLevels { get; }

	/// <summary>
	/// Upper bound on the length of a longitudinal bar.
	/// </summary>
	IObservableProperty<Length> MaxLongitudinalBarLength { get; }

	/// <summary>
	///     Minimal distance between wall and longitudinal bars
	/// </summary>
	IObservableProperty<Length> MinimalDistanceWithWall { get; }

	/// <summary>
	///     List of cage elements
	/// </summary>
	ObservableCollectionExtended<ICircularCageElementEditorViewModel> CageElementItems { get; }

	/// <summary>
	///     Select a cage element as current item
	/// </summary>
	/// <param name="cageElementItem">Element to set as current item</param>
	void SetCurrentElement(ICircularCageElementEditorViewModel cageElementItem);
}
