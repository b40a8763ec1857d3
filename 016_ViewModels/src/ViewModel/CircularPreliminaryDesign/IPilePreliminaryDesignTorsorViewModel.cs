/*
 * Declares one pile load line of the preliminary design. It holds the business torsor, the pile
 * name and a get-only Sls/Uls combination. Uls and Sls situations each come with a display name,
 * and N, Mx, My, Vx and Vy are editable components.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using SydeNo.ObservableObjects;
using UnitsNet;
using ViewModels.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

/// <summary>
///     Pile torsor view model
/// </summary>
public interface IPilePreliminaryDesignTorsorViewModel : IDataViewModelBased
{
	ICircularTorsorPreliminaryDesign Torsor { get; }

	string PileName { get; }
	EnumSlsUls SelectedCombination { get; }
	string SelectedCombinationName { get; }
	EnumUlsSituation SelectedUlsSituation { get; }
	string SelectedUlsSituationName { get; }
	EnumSlsSituation SelectedSlsSituation { get; }
	string SelectedSlsSituationName { get; }
	IObservableProperty<Force> N { get; }
	IObservableProperty<Torque> Mx { get; }
	IObservableProperty<Torque> My { get; }
	IObservableProperty<Force> Vx { get; }
	IObservableProperty<Force> Vy { get; }
}
