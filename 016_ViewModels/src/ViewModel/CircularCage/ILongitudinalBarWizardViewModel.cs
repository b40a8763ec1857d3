using System.Collections.Generic;
using System.Linq;
using SydeNo.ObservableObjects;
using UnitsNet;
using System.Collections.ObjectModel;
using ViewModels.ViewModel.Cage;
using ScageBusinessLibrary.CircularCage;
using ViewModels.Shared;
namespace ViewModels.ViewModel.CircularCage;

/// <summary>
/// Wizard, shown in its own window, that lays out N bars at one edge distance, starting at
/// AlphaZero.
/// </summary>
public interface ILongitudinalBarWizardViewModel : IDataViewModelBased, IHandleWindow
{
	/// <summary>
	/// Business model
	/// </summary>
	ICircularLongitudinalBarWizard LongitudinalBarWizard { get; set; }

	/// <summary>
	/// Number of longitudinal bars
	/// </summary>
	IObservableProperty<int> N { get; }

	/// <summary>
	/// Position from edge
	/// </summary>
	IObservableProperty<Length> Position { get; }

	/// <summary>
	/// Angle of the first longitudinal bar
	/// </summary>
	IObservableProperty<Angle> AlphaZero { get; }

	/// <summary>
	/// List of bar types
	/// </summary>
	ObservableCollection<string> BarTypes { get; }

	/// <summary>
	/// Get and set the current bar type
	/// </summary>
	string BarType { get; set; }
}
