/*
 * Data shapes for the pile preliminary design and the interaction-diagram generator. The abstract
 * base holds five lists of diagram segments, one per ULS or SLS situation, and both the
 * steel-ratio result and the pile result inherit them. A diameter result groups several
 * steel-ratio results, so the generator's output nests diameter, then ratio, then five diagrams. A
 * pile result adds the chosen diameter, ratio and steel sections, plus five lists of applied
 * torsors, one per situation. Every list starts empty rather than null, so callers can add to it
 * at once.
 */
namespace ScageBusinessLibrary.Results.Circular;

/// <summary>
/// Interaction diagrams of a preliminary design analysis, one per situation.
/// </summary>
public interface IAbstractCircularPreliminaryDesignAnalysisResults
{
    List<IInteractionDiagramSegment> UlsTransientInteractionDiagram { get; set; }
    List<IInteractionDiagramSegment> UlsAccidentalInteractionDiagram { get; set; }
    List<IInteractionDiagramSegment> UlsSeismicInteractionDiagram { get; set; }
    List<IInteractionDiagramSegment> SlsFrequentInteractionDiagram { get; set; }
    List<IInteractionDiagramSegment> SlsQuasiPermanentInteractionDiagram { get; set; }
}

/// <summary>
/// Each list is created here, so derived results never hold a null diagram; an empty list means
/// that situation has no segments.
/// </summary>
public abstract class AbstractCircularPreliminaryDesignAnalysisResults : IAbstractCircularPreliminaryDesignAnalysisResults
{
    public List<IInteractionDiagramSegment> UlsTransientInteractionDiagram { get; set; } = new();
    public List<IInteractionDiagramSegment> UlsAccidentalInteractionDiagram { get; set; } = new();
    public List<IInteractionDiagramSegment> UlsSeismicInteractionDiagram { get; set; } = new();
    public List<IInteractionDiagramSegment> SlsFrequentInteractionDiagram { get; set; } = new();
    public List<IInteractionDiagramSegment> SlsQuasiPermanentInteractionDiagram { get; set; } = new();
}

/// <summary>
/// Diagrams of one longitudinal steel ratio for a given diameter.
/// </summary>
public interface ICircularPreliminaryDesignSteelRatioAnalysisResults : IAbstractCircularPreliminaryDesignAnalysisResults
{
    /// <summary>
    /// Stored as a bare double, so nothing here fixes or converts its scale; the code that fills it
    /// sets the convention.
    /// </summary>
    double SteelRatio { get; set; }
}

public class CircularPreliminaryDesignSteelRatioAnalysisResults : AbstractCircularPreliminaryDesignAnalysisResults, ICircularPreliminaryDesignSteelRatioAnalysisResults
{
    public double SteelRatio { get; set; }
}

/// <summary>
/// The steel ratios analysed for one diameter.
/// </summary>
public interface ICircularPreliminaryDesignDiameterAnalysisResults
{
    Length Diameter { get; set; }
    List<ICircularPreliminaryDesignSteelRatioAnalysisResults> SteelRatioAnalysisResults { get; set; }
}

public class CircularPreliminaryDesignDiameterAnalysisResults : ICircularPreliminaryDesignDiameterAnalysisResults
{
    public Length Diameter { get; set; }
    /// <summary>
    /// Starts empty; each entry carries its own five diagrams for one ratio at this diameter.
    /// </summary>
    public List<ICircularPreliminaryDesignSteelRatioAnalysisResults> SteelRatioAnalysisResults { get; set; } = new();
}

/// <summary>
/// Design found for one pile: smallest diameter and steel ratio whose diagrams hold every torsor
/// of the pile, and the torsors per situation.
/// </summary>
public interface ICircularPreliminaryDesignPileAnalysisResults : IAbstractCircularPreliminaryDesignAnalysisResults
{
    string PileName { get; set; }
    bool IsThereASolution { get; set; }
    Length MinimumDiameter { get; set; }
    double LongitudinalMinimumSteelRatio { get; set; }
    Area LongitudinalMinimumSteelSection { get; set; }
    Area TransversalSteelSection { get; set; }
    List<IAppliedTorsor> UlsPersistentResultantTorsorItems { get; set; }
    List<IAppliedTorsor> UlsAccidentalResultantTorsorItems { get; set; }
    List<IAppliedTorsor> UlsSeismicResultantTorsorItems { get; set; }
    List<IAppliedTorsor> SlsFrequentResultantTorsorItems { get; set; }
    List<IAppliedTorsor> SlsQuasiPermanentResultantTorsorItems { get; set; }
}

public class CircularPreliminaryDesignPileAnalysisResults : AbstractCircularPreliminaryDesignAnalysisResults, ICircularPreliminaryDesignPileAnalysisResults
{
    public string PileName { get; set; } = "";
    /// <summary>
    /// Defaults to false, so an unfilled pile result reads as having no solution, with
    /// MinimumDiameter and the steel values left at zero.
    /// </summary>
    public bool IsThereASolution { get; set; }
    public Length MinimumDiameter { get; set; } = Length.Zero;
    public double LongitudinalMinimumSteelRatio { get; set; }
    public Area LongitudinalMinimumSteelSection { get; set; } = Area.Zero;
    public Area TransversalSteelSection { get; set; } = Area.Zero;
    /// <summary>
    /// Each list holds IAppliedTorsor items, whose Mres, Vres and PointLoad are computed on every
    /// read from N, Mx, My, Vx and Vy.
    /// </summary>
    public List<IAppliedTorsor> UlsPersistentResultantTorsorItems { get; set; } = new();
    public List<IAppliedTorsor> UlsAccidentalResultantTorsorItems { get; set; } = new();
    public List<IAppliedTorsor> UlsSeismicResultantTorsorItems { get; set; } = new();
    public List<IAppliedTorsor> SlsFrequentResultantTorsorItems { get; set; } = new();
    public List<IAppliedTorsor> SlsQuasiPermanentResultantTorsorItems { get; set; } = new();
}
