/*
 * Declares the search parameters of the interaction diagram generator. It reuses the pile
 * preliminary design diameter view model for its candidate list, with add and remove commands. It
 * adds min and max ratios, steel position from the edge, Sls allowed stress, the ratio value
 * count, and length and pressure unit labels.
 */
using ScageBusinessLibrary.PreliminaryDesign;
using System.Collections.ObjectModel;
using System.Windows.Input;
using SydeNo.ObservableObjects;
using UnitsNet;
using ViewModels.Shared;
using ViewModels.ViewModel.CircularPreliminaryDesign;

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;

/// <summary>
///     Search parameters view model of the interaction diagram generator
/// </summary>
public interface IInteractionDiagramGeneratorPreliminaryDesignSearchParametersViewModel : IDataViewModelBased
{
	ObservableCollection<IPilePreliminaryDesignDiameterViewModel> Diameters { get; }
	ICommand AddDiameterCommand { get; }
	ICommand RemoveDiameterCommand { get; }
	/// <summary>
	/// Each ratio bound shows its scope only as a name, with no settable scope or Show flag.
	/// </summary>
	string SelectedMaxRatioRegulatoryScopeName { get; }
	IObservableProperty<double> MaxRatio { get; }
	string SelectedMinRatioRegulatoryScopeName { get; }
	IObservableProperty<double> MinRatio { get; }
	IObservableProperty<Length> SteelPositionFromEdge { get; }
	IObservableProperty<Pressure> SteelSlsAllowedStress { get; }
	IObservableProperty<int> RatioSteelNumberOfValues { get; }

	string LengthUnit { get; }
	string PressureUnit { get; }
}
