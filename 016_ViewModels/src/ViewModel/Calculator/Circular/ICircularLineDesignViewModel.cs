using System.Collections.ObjectModel;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Wall;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.ObservableObjects;
using UnitsNet;
using ViewModels.ViewModel.CircularCage;
using ViewModels.ViewModel.Data;

namespace ViewModels.ViewModel.Calculator.Circular;

/// <summary>
///     View model that provide edition and analysis of a circular section
/// </summary>
public interface ICircularLineDesignViewModel : ILineDesignViewModel<ICircularDesignParameters>
{
	/// <summary>
	/// Settable, so that another bar set or zone can be swapped in.
	/// </summary>
	ICircularLongitudinalBarViewModel LongitudinalBar { get; set; }
	ICircularTransversalZoneViewModel TransversalZone { get; set; }
	/// <summary>
	/// SLS stress limit, given as a pressure.
	/// </summary>
	IObservableProperty<Pressure> SigmaLimSls { get; }
	IObservableProperty<Length> MinimalDistanceWithWall { get; }
	/// <summary>
	/// Each load keeps its own result view model.
	/// </summary>
	ObservableCollection<ICircularLoadViewModel> Loads { get; }
	ICircularLoadViewModel SelectedLoad { get; set; }

	/// <summary>
	///  Gestion du dessin des barres longitudinales.
	/// </summary>
	IDrawingService<ICircularDesignParameters, IReinforcedConcreteCalculator> LongitudinalBarsDrawingService { get; }
	/// <summary>
	/// Tells the views whether the crack opening results should be shown.
	/// </summary>
	bool ShowCrackOpeningResults { get; }
}
