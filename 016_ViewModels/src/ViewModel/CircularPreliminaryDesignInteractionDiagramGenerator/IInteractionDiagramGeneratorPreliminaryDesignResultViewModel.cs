/*
 * Declares the result side of the interaction diagram generator as three nested view models. A
 * result line stands for one diameter and holds sub-lines, one per steel ratio. The results view
 * selects a line and a sub-line and carries Uls and Sls situation selections with their diagrams.
 * It also has two parallel torsor lists, one Uls and one Sls, each with add, remove, remove-all
 * and duplicate commands and its own Excel import wizard command.
 */
using Common;
using DynamicData.Binding;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Wall;
using System.Collections.ObjectModel;
using System.Windows.Input;
using SydeNo.GraphWithTable.ViewModel;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;

/// <summary>
/// One row per diameter result; SubLines holds its steel ratio entries, while SteelRatio lists
/// ratios as plain strings.
/// </summary>
public interface IInteractionDiagramGeneratorPreliminaryDesignResultLineViewModel : IDataViewModelBased
{
	ICircularPreliminaryDesignDiameterAnalysisResults Line { get; }

	ObservableCollection<IInteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel> SubLines { get; }
	string Diameter { get; }
	ObservableCollection<string> SteelRatio { get; }
}

/// <summary>
/// One steel ratio entry under a diameter row, wrapping its analysis result with the ratio as text.
/// </summary>
public interface IInteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel : IDataViewModelBased
{
	ICircularPreliminaryDesignSteelRatioAnalysisResults SubLine { get; }
	string SteelRatio { get; }
}

/// <summary>
///     Results view model of the interaction diagram generator
/// </summary>
public interface IInteractionDiagramGeneratorPreliminaryDesignResultViewModel : IDataViewModelBased, IContainsResultViewModel
{
	ObservableCollectionExtended<IInteractionDiagramGeneratorPreliminaryDesignResultLineViewModel> Results { get; }
	IInteractionDiagramGeneratorPreliminaryDesignResultLineViewModel SelectedResultLine { get; set; }

	ObservableCollection<IInteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel> SubLines { get; }
	IInteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel SelectedResultSubLine { get; set; }

	ObservableCollection<EnumSlsSituation> SlsSituationList { get; }
	EnumSlsSituation SelectedSlsSituation { get; set; }
	string SelectedSlsSituationName { get; }
	ObservableCollection<EnumUlsSituation> UlsSituationList { get; }
	EnumUlsSituation SelectedUlsSituation { get; set; }
	string SelectedUlsSituationName { get; }
	IGraphWithTableViewModel UlsInteractionDiagram { get; set; }
	IGraphWithTableViewModel SlsInteractionDiagram { get; set; }
	ICommand CalculateCommand { get; }

	ICommand UlsExcelImportWizardCommand { get; }
	ICommand SlsExcelImportWizardCommand { get; }

	ObservableCollection<IInteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel> SlsTorsorList { get; }
	ICommand AddSlsLineCommand { get; }
	ICommand RemoveSlsLineCommand { get; }
	ICommand RemoveAllSlsLineCommand { get; }
	ICommand DuplicateSlsLineCommand { get; }

	ObservableCollection<IInteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel> UlsTorsorList { get; }
	ICommand AddUlsLineCommand { get; }
	ICommand RemoveUlsLineCommand { get; }
	ICommand RemoveAllUlsLineCommand { get; }
	ICommand DuplicateUlsLineCommand { get; }

	ICommand ShowExcelImportManual { get; }

	string LengthUnit { get; }
	string ForceUnit { get; }
	string TorqueUnit { get; }

	void ReloadResultsSync();
	/// <summary>
	/// Both situation indices default to 0, so passing only a line selects index 0 on each side.
	/// </summary>
	void SelectResultLineSync(IInteractionDiagramGeneratorPreliminaryDesignResultLineViewModel line, int ulsSituationIndex = 0, int slsSituationIndex = 0);
}
