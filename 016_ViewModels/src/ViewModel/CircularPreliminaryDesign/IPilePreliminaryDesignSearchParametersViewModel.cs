/*
 * Declares the search parameters of the pile preliminary design. It holds an editable list of
 * candidate diameters with add and remove commands, three steel ratio limits, the steel position
 * from the edge, an Sls allowed stress and the number of ratio values.
 */
using ScageBusinessLibrary.PreliminaryDesign;
using System.Collections.ObjectModel;
using System.Windows.Input;
using SydeNo.ObservableObjects;
using UnitsNet;
using ViewModels.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

/// <summary>
///     Search parameters view model of the pile preliminary design
/// </summary>
public interface IPilePreliminaryDesignSearchParametersViewModel : IDataViewModelBased
{
	ObservableCollection<IPilePreliminaryDesignDiameterViewModel> Diameters { get; }
	ICommand AddDiameterCommand { get; }
	ICommand RemoveDiameterCommand { get; }

	/// <summary>
	/// The three ratio limits (longitudinal max, longitudinal min and transversal min) share one
	/// shape: a scope picked from RegulatoryScopeList, its display name, a numeric ratio and a Show
	/// flag.
	/// </summary>
	ObservableCollection<EnumSteelRatioType> RegulatoryScopeList { get; }
	string SelectedLongitudinalMaxRegulatoryScopeName { get; }
	EnumSteelRatioType SelectedLongitudinalMaxRegulatoryScope { get; set; }
	IObservableProperty<double> LongitudinalRatioSteelMax { get; }
	bool ShowLongitudinalRatioSteelMax { get; }
	string SelectedLongitudinalMinRegulatoryScopeName { get; }
	EnumSteelRatioType SelectedLongitudinalMinRegulatoryScope { get; set; }
	IObservableProperty<double> LongitudinalRatioSteelMin { get; }
	bool ShowLongitudinalRatioSteelMin { get; }
	string SelectedTransversalMinRegulatoryScopeName { get; }
	EnumSteelRatioType SelectedTransversalMinRegulatoryScope { get; set; }
	IObservableProperty<double> TransversalRatioMin { get; }
	bool ShowTransversalRatioSteelMin { get; }
	IObservableProperty<Length> SteelPositionFromEdge { get; }
	IObservableProperty<Pressure> SteelSlsAllowedStress { get; }
	IObservableProperty<int> RatioSteelNumberOfValues { get; }
}
