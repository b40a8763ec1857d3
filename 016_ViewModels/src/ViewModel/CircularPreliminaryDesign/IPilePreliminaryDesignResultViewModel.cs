/*
 * Declares the results view of the pile preliminary design. It holds a synthesis table with a
 * selected line and display strings for the selected pile's diameter and steel values. It also
 * carries Uls and Sls situation selections with their interaction diagrams. Commands run the
 * calculation and export the synthesis to Excel, and two methods reload results and select a line.
 */
using DynamicData.Binding;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Wall;
using System.Collections.ObjectModel;
using System.Windows.Input;
using SydeNo.GraphWithTable.ViewModel;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

/// <summary>
///     Results view model of the pile preliminary design
/// </summary>
public interface IPilePreliminaryDesignResultViewModel : IDataViewModelBased, IContainsResultViewModel
{
	string LengthUnit { get; }
	string AreaUnit { get; }
	string AreaPerLengthUnit { get; }

	ICommand ExportSynthesisToExcelCommand { get; }
	ObservableCollectionExtended<IPilePreliminaryDesignSynthesisLineViewModel> SynthesisTable { get; }

	IPilePreliminaryDesignSynthesisLineViewModel SelectedResultLine { get; set; }

	string PileDiameter { get; }
	string PileLongitudinalSteelSection { get; }
	string PileLongitudinalSteelRatio { get; }
	string PileTransversalSteelSection { get; }

	/// <summary>
	/// The Sls and Uls sides share one shape: a situation list, a selected situation with its
	/// display name, a flag for several situations and a flag for showing that side's interaction
	/// diagram.
	/// </summary>
	ObservableCollection<EnumSlsSituation> SlsSituationList { get; }
	string SelectedSlsSituationName { get; }
	EnumSlsSituation SelectedSlsSituation { get; set; }
	bool SeveralSlsSituation { get; }
	bool ShowSlsInteractionDiagram { get; }
	ObservableCollection<EnumUlsSituation> UlsSituationList { get; }
	string SelectedUlsSituationName { get; }
	EnumUlsSituation SelectedUlsSituation { get; set; }
	bool SeveralUlsSituation { get; }
	bool ShowUlsInteractionDiagram { get; }
	IGraphWithTableViewModel UlsInteractionDiagram { get; set; }
	IGraphWithTableViewModel SlsInteractionDiagram { get; set; }
	ICommand CalculateCommand { get; }

	void ReloadResultsSync();
	/// <summary>
	/// Both indices default to 0, so a call that gives only a line passes index 0 for the Uls and
	/// the Sls situation.
	/// </summary>
	void SelectResultLineSync(IPilePreliminaryDesignSynthesisLineViewModel line, int ulsSituationIndex = 0, int slsSituationIndex = 0);
}
