/*
 * Exposes one case's print options to a print view as bindable boolean flags. The read-only flags
 * classify the case by reading its project's section type and project type on each access, so the
 * view can show only the options that apply. Each writable flag reads and writes one field of the
 * case's print parameters. These fields are split into a common set and rectangular, circular and
 * circular preliminary sub-sets. Every setter calls OnDataChanged and broadcasts a change message,
 * and Refresh re-announces the flags so bound controls re-read the case.
 */
using CommunityToolkit.Mvvm.Messaging;
using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;
using CalcParameters = ScageBusinessLibrary.CalcParameters;
using SydeNo.ViewModels;
using ViewModels.Messages;

namespace ViewModels.ViewModel.Print;

/// <summary>
/// The case comes from the primary constructor and the base is given null; every flag below reads
/// through Case, so a null case fails at its first access rather than at construction.
/// </summary>
public class PrintCaseViewModel(IScageCase scageCase) : UndoableDataVm<IScageFile>(null), IPrintCaseViewModel
{
	public IScageCase Case { get; } = scageCase;

	/// <summary>
	/// Callback assigned by the owner (PrintWizardViewModel sets it when it builds its entries); it
	/// is called after every setter write and skipped while it is null.
	/// </summary>
	public Action OnDataChanged { get; set; }

	/// <summary>
	/// ShowGeneralData and ShowModule2 are constant true, so the sections they govern are shown for
	/// every case.
	/// </summary>
	public bool ShowGeneralData => true;

	public bool ShowModule2 => true;

	/// <summary>
	/// Recomputed from the project's calculation parameters on each read, so a change of section
	/// type reaches the view only after Refresh raises PropertyChanged for it.
	/// </summary>
	public bool IsRectangular => Case.ScageProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Rectangular;

	public bool IsCircular => Case.ScageProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Circular;

    /// <summary>
    /// Mirrors IsRectangular exactly.
    /// </summary>
    public bool ShowRectangular => IsRectangular;

	/// <summary>
	/// Circular with detailed design gives IsCircularDetailed, and circular with preliminary design
	/// gives IsCircularPrelim; a rectangular section leaves both false whatever the project type.
	/// </summary>
	public bool IsCircularDetailed => (Case.ScageProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Circular && Case.ScageProject.CalculationParameters.ProjectType == CalcParameters.ProjectType.DetailedDesign);

	public bool IsCircularPrelim => (Case.ScageProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Circular && Case.ScageProject.CalculationParameters.ProjectType == CalcParameters.ProjectType.PreliminaryDesign);

	/// <summary>
	/// Example: a circular section with preliminary design makes IsRectangular and
	/// IsCircularDetailed false, so HasEnvelope is false; a rectangular section makes it true
	/// regardless of project type.
	/// </summary>
	public bool HasEnvelope => IsRectangular || IsCircularDetailed;

	public string CaseName => Case.Name;
	
	#region Selection, Datas, Settings
	
	/// <summary>
	/// Each setter below follows the same order: write the value into the case's print parameters,
	/// call OnDataChanged if set, then send a DataChangedMessage of type NoImpact through the
	/// messenger resolved from the service locator. None compares with the old value, so assigning
	/// an unchanged value still fires both, and none raises PropertyChanged itself.
	/// </summary>
	public bool IsCaseToPrint
	{
		get => Case.PrintParameters.IsCaseToPrint;
		set
		{
			Case.PrintParameters.IsCaseToPrint = value;
			// The callback runs before the broadcast, so the owner sees the change first.
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}
	public bool GeneralData { get => Case.PrintParameters.GeneralData; 
		set
		{
			Case.PrintParameters.GeneralData = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		} 
	}
	public bool BehavioralLaw { get => Case.PrintParameters.BehavioralLaw;
		set
		{
			Case.PrintParameters.BehavioralLaw = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	public bool PartialFactors { get => Case.PrintParameters.PartialFactors;
		set
		{
			Case.PrintParameters.PartialFactors = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}
	public bool EnvelopesList { get => Case.PrintParameters.EnvelopesList;
		set
		{
			Case.PrintParameters.EnvelopesList = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	public bool PhaseDesignGraph
	{
		get => Case.PrintParameters.PhaseDesignGraph;
		set
		{
			Case.PrintParameters.PhaseDesignGraph = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	public bool PhaseDesignTable
	{
		get => Case.PrintParameters.PhaseDesignTable;
		set
		{
			Case.PrintParameters.PhaseDesignTable = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	/// <summary>
	/// From here the flags read the RectangularPrintParameters sub-object instead of the common
	/// print parameters, so they are stored apart from the circular options further down.
	/// </summary>
	public bool PhaseDesignSteelGraph
	{
		get => Case.PrintParameters.RectangularPrintParameters.PhaseDesignSteelGraph;
		set
		{
			Case.PrintParameters.RectangularPrintParameters.PhaseDesignSteelGraph = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	public bool PhaseDesignSteelTable
	{
		get => Case.PrintParameters.RectangularPrintParameters.PhaseDesignSteelTable;
		set
		{
			Case.PrintParameters.RectangularPrintParameters.PhaseDesignSteelTable = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	/// <summary>
	/// True once the project's cross-section calculator holds at least one design parameter entry;
	/// an empty list gives false.
	/// </summary>
	public bool HasCrossSectionDetails => Case.ScageProject.CrossSectionsCalculator.DesignParameters.Count > 0;

	public bool CrossSectionDetails
	{
		get => Case.PrintParameters.RectangularPrintParameters.CrossSectionDetails;
		set
		{
			Case.PrintParameters.RectangularPrintParameters.CrossSectionDetails = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	/// <summary>
	/// The Mod2 options also live in the rectangular sub-set.
	/// </summary>
	public bool Mod2Sections
    {
		get => Case.PrintParameters.RectangularPrintParameters.Mod2Sections;
		set
		{
			Case.PrintParameters.RectangularPrintParameters.Mod2Sections = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	public bool SectionDrawings
    {
		get => Case.PrintParameters.RectangularPrintParameters.SectionDrawings;
		set
		{
			Case.PrintParameters.RectangularPrintParameters.SectionDrawings = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	public bool Mod2Graphs
    {
		get => Case.PrintParameters.RectangularPrintParameters.Mod2Graphs;
		set
		{
			Case.PrintParameters.RectangularPrintParameters.Mod2Graphs = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	public bool Mod2Elevation
    {
		get => Case.PrintParameters.RectangularPrintParameters.Mod2Elevation;
		set
		{
			Case.PrintParameters.RectangularPrintParameters.Mod2Elevation = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}



	public bool CageUlsChecks
    {
		get => Case.PrintParameters.RectangularPrintParameters.CageUlsChecks;
		set
		{
			Case.PrintParameters.RectangularPrintParameters.CageUlsChecks = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	public bool CageSlsChecks
    {
		get => Case.PrintParameters.RectangularPrintParameters.CageSlsChecks;
		set
		{
			Case.PrintParameters.RectangularPrintParameters.CageSlsChecks = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	/// <summary>
	/// Circular options live in CircularPrintParameters, separate from the rectangular sub-set
	/// above.
	/// </summary>
	public bool CageComposition
    {
		get => Case.PrintParameters.CircularPrintParameters.CageComposition;
		set
		{
			Case.PrintParameters.CircularPrintParameters.CageComposition = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	public bool CircularElevation
    {
		get => Case.PrintParameters.CircularPrintParameters.CircularElevation;
		set
		{
			Case.PrintParameters.CircularPrintParameters.CircularElevation = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	public bool AvailableSectionsGraphs
    {
		get => Case.PrintParameters.CircularPrintParameters.AvailableSectionsGraphs;
		set
		{
			Case.PrintParameters.CircularPrintParameters.AvailableSectionsGraphs = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	public bool UlsResult
    {
		get => Case.PrintParameters.CircularPrintParameters.UlsResult;
		set
		{
			Case.PrintParameters.CircularPrintParameters.UlsResult = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	public bool SlsResult
    {
		get => Case.PrintParameters.CircularPrintParameters.SlsResult;
		set
		{
			Case.PrintParameters.CircularPrintParameters.SlsResult = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	public bool InteractionDiagrams
    {
		get => Case.PrintParameters.CircularPrintParameters.InteractionDiagrams;
		set
		{
			Case.PrintParameters.CircularPrintParameters.InteractionDiagrams = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}


	/// <summary>
	/// Preliminary-design options live in their own CircularPreliminaryDesignPrintParameters
	/// sub-set.
	/// </summary>
	public bool InteractionDiagramGenerator
	{
		get => Case.PrintParameters.CircularPreliminaryDesignPrintParameters.InteractionDiagramGenerator;
		set
		{
			Case.PrintParameters.CircularPreliminaryDesignPrintParameters.InteractionDiagramGenerator = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	public bool PilePreliminaryDesign
	{
		get => Case.PrintParameters.CircularPreliminaryDesignPrintParameters.PilePreliminaryDesign;
		set
		{
			Case.PrintParameters.CircularPreliminaryDesignPrintParameters.PilePreliminaryDesign = value;
			OnDataChanged?.Invoke();
			ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
		}
	}

	#endregion

	/// <summary>
	/// After the base refresh, raises PropertyChanged for the name, the classification flags and
	/// the stored options so bound controls re-read current values from Case; within this class
	/// this is the only place these notifications are raised.
	/// </summary>
	public override void Refresh()
	{
		base.Refresh();
		OnPropertyChanged(nameof(CaseName));
		OnPropertyChanged(nameof(IsCaseToPrint));
		OnPropertyChanged(nameof(ShowModule2));
		OnPropertyChanged(nameof(IsRectangular));
		OnPropertyChanged(nameof(IsCircular));
		OnPropertyChanged(nameof(ShowRectangular));
		OnPropertyChanged(nameof(IsCircularDetailed));
		OnPropertyChanged(nameof(IsCircularPrelim));
		OnPropertyChanged(nameof(HasEnvelope));
		OnPropertyChanged(nameof(GeneralData));
		OnPropertyChanged(nameof(BehavioralLaw));
		OnPropertyChanged(nameof(PartialFactors));
		OnPropertyChanged(nameof(EnvelopesList));
		OnPropertyChanged(nameof(PhaseDesignGraph));
		OnPropertyChanged(nameof(PhaseDesignTable));
		OnPropertyChanged(nameof(PhaseDesignSteelGraph));
		OnPropertyChanged(nameof(PhaseDesignSteelTable));
		OnPropertyChanged(nameof(CrossSectionDetails));
		OnPropertyChanged(nameof(HasCrossSectionDetails));
		OnPropertyChanged(nameof(Mod2Sections));
		OnPropertyChanged(nameof(SectionDrawings));
		OnPropertyChanged(nameof(Mod2Graphs));
		OnPropertyChanged(nameof(Mod2Elevation));
		OnPropertyChanged(nameof(Mod2Sections));
		OnPropertyChanged(nameof(CageUlsChecks));
		OnPropertyChanged(nameof(CageSlsChecks));
		OnPropertyChanged(nameof(CageComposition));
		OnPropertyChanged(nameof(CircularElevation));
		OnPropertyChanged(nameof(AvailableSectionsGraphs));
		OnPropertyChanged(nameof(UlsResult));
		OnPropertyChanged(nameof(SlsResult));
		OnPropertyChanged(nameof(InteractionDiagrams));
		OnPropertyChanged(nameof(PilePreliminaryDesign));
		OnPropertyChanged(nameof(InteractionDiagramGenerator));
	}
}
