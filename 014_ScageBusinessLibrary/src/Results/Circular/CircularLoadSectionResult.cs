using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using DalveNo.DiagramManager;

namespace ScageBusinessLibrary.Results.Circular;

/// <summary>
/// Results of one load section of a circular section: for regular and inversed flexion, and the
/// governing one of each (ULS and SLS).
/// </summary>
public interface ICircularLoadSectionResult : IDiagramEntry
{
    ICircularLoadsSection Loads { get; set; }
    ICircularResultsUls UlsCircularResults { get; set; }
    ICircularResultsSls SlsCircularResults { get; set; }
    ICircularResultsUls UlsCircularResultsRegularFlexion { get; set; }
    ICircularResultsSls SlsCircularResultsRegularFlexion { get; set; }
    ICircularResultsUls UlsCircularResultsInversedFlexion { get; set; }
    ICircularResultsSls SlsCircularResultsInversedFlexion { get; set; }
}

public class CircularLoadSectionResult : ICircularLoadSectionResult
{
    public ICircularLoadsSection Loads { get; set; }
    public ICircularResultsUls UlsCircularResults { get; set; }
    public ICircularResultsSls SlsCircularResults { get; set; }
    public ICircularResultsUls UlsCircularResultsRegularFlexion { get; set; }
    public ICircularResultsSls SlsCircularResultsRegularFlexion { get; set; }
    public ICircularResultsUls UlsCircularResultsInversedFlexion { get; set; }
    public ICircularResultsSls SlsCircularResultsInversedFlexion { get; set; }

    public double GetZ()
    {
        return Loads.Level.Meters;
    }
}

/// <summary>
/// Results of one phase (or envelope) of a circular section: one result per load section.
/// </summary>
public interface ICircularPhaseResult : IDiagram<ICircularLoadSectionResult>
{
    List<ICircularLoadSectionResult> LoadResults { get; set; }
    EnumBendingMode BendingMode { get; set; }
    EnumLimitState LimitState { get; set; }
}

public class CircularPhaseResult : ICircularPhaseResult
{
    public List<ICircularLoadSectionResult> LoadResults { get; set; } = new();
    public EnumBendingMode BendingMode { get; set; }
    public EnumLimitState LimitState { get; set; }

    public List<ICircularLoadSectionResult> GetValues()
    {
        return LoadResults;
    }
}
