/*
 * Declares a numbered load case of a circular section. It holds its business loads section, the
 * linked section result and result view, editable load components, and SigmaC, SigmaS and Wk as
 * display strings. ResetResult is its one declared method.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Circular;
using SydeNo.ObservableObjects;
using UnitsNet;
using ViewModels.Shared;
namespace ViewModels.ViewModel.Calculator.Circular;

public interface ICircularLoadViewModel : IDataViewModelBased
{
	int Number { get; }
	ICircularLoadsSection LoadsSection { get; }
	ICircularLoadSectionResult LoadsSectionResult { get; set; }
	ICalculatorCircularLoadResultViewModel Result { get; set; }

	#region Section's loads

	IObservableProperty<Force> NUls { get; }
	IObservableProperty<Torque> MxUls { get; }
	IObservableProperty<Torque> MyUls { get; }
	IObservableProperty<Force> VxUls { get; }
	IObservableProperty<Force> VyUls { get; }

	/// <summary>
	/// The Sls group has three components against five for Uls, with no Vx or Vy inputs.
	/// </summary>
	IObservableProperty<Force> NSls { get; }
	IObservableProperty<Torque> MxSls { get; }
	IObservableProperty<Torque> MySls { get; }
	#endregion Section's loads

	#region Results
	string SigmaC { get; }
	string SigmaS { get; }
	string Wk { get; }
	void ResetResult();
	#endregion Results
}
