/*
 * Presents the reinforced concrete calculator as one more entry in the print selection, through
 * the same print-case interface the project cases use. Only the print flag and the section shape
 * are read from the calculator held in the context, and the display name comes from localization.
 * Every other section switch of the interface reports false and discards writes, so the print view
 * offers nothing for the calculator beyond its inclusion toggle and shape.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Cases;
using System;
using SydeNo.Localisation;
using SydeNo.ViewModels;
using ViewModels.Messages;

namespace ViewModels.ViewModel.Print;

public class PrintCalculatorViewModel : UndoableDataVm<IScageFile>, IPrintCaseViewModel
{
    /// <summary>
    /// Callback the print screen can hook to learn that the print flag changed; it runs before the
    /// messenger broadcast and is skipped when unset.
    /// </summary>
    public Action? OnDataChanged { get; set; }

    public bool IsCaseToPrint
    {
        get => _context.ReinforcedConcreteCalculator.PrintCalculator;
        set
        {
            _context.ReinforcedConcreteCalculator.PrintCalculator = value;
            OnDataChanged?.Invoke();
            // Broadcasts a change flagged NoImpact, so listeners learn the file was modified by
            // toggling this print flag.
            _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
        }
    }

    public PrintCalculatorViewModel() : base(null) { }

    /// <summary>
    /// Both shape flags test the calculator's own section type, not any project case; both are
    /// false for any other section type value.
    /// </summary>
    public bool IsRectangular => _context.ReinforcedConcreteCalculator.CalculationParameters.SectionType == WallSectionType.Rectangular;
    public bool IsCircular => _context.ReinforcedConcreteCalculator.CalculationParameters.SectionType == WallSectionType.Circular;

    public bool ShowRectangular => false;
    /// <summary>
    /// The shown name is the localized main-menu label for the calculator, not a user-entered case
    /// name.
    /// </summary>
    public string CaseName => LocalizationProvider.Get("MainMenuCalculator");
    public IScageCase Case => null!;
    public bool HasEnvelope => false;
    public bool ShowGeneralData => false;
    public bool ShowModule2 => false;
    public bool IsCircularDetailed => false;
    public bool IsCircularPrelim => false;
    /// <summary>
    /// From here on, section toggles are fixed at false and their setters drop the value, so
    /// two-way bindings can write to them without effect.
    /// </summary>
    public bool GeneralData { get => false; set { } }
    public bool BehavioralLaw { get => false; set { } }
    public bool PartialFactors { get => false; set { } }
    public bool EnvelopesList { get => false; set { } }
    public bool PhaseDesignGraph { get => false; set { } }
    public bool PhaseDesignTable { get => false; set { } }
    public bool PhaseDesignSteelGraph { get => false; set { } }
    public bool PhaseDesignSteelTable { get => false; set { } }
    public bool CrossSectionDetails { get => false; set { } }
    public bool HasCrossSectionDetails => false;
    public bool Mod2Sections { get => false; set { } }
    public bool SectionDrawings { get => false; set { } }
    public bool Mod2Graphs { get => false; set { } }
    public bool Mod2Elevation { get => false; set { } }
    public bool CageUlsChecks { get => false; set { } }
    public bool CageSlsChecks { get => false; set { } }
    public bool CageComposition { get => false; set { } }
    public bool CircularElevation { get => false; set { } }
    public bool AvailableSectionsGraphs { get => false; set { } }
    public bool UlsResult { get => false; set { } }
    public bool SlsResult { get => false; set { } }
    public bool InteractionDiagrams { get => false; set { } }
    public bool InteractionDiagramGenerator { get => false; set { } }
    public bool PilePreliminaryDesign { get => false; set { } }
}
