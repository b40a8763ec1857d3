namespace ScageBusinessLibrary.Results.Circular;

/// <summary>
/// Limits that apply from a level downwards: allowed concrete and steel stresses and crack
/// opening.
/// </summary>
public interface ICircularSectionValidityDomain
{
    Length Level { get; set; }
    IStresses ConcreteAllowedStresses { get; set; }
    IStresses SteelAllowedStresses { get; set; }
    IAllowedCrackOpening AllowedCrackOpening { get; set; }
}

public class CircularSectionValidityDomain : ICircularSectionValidityDomain
{
    public Length Level { get; set; }
    public IStresses ConcreteAllowedStresses { get; set; }
    public IStresses SteelAllowedStresses { get; set; }
    public IAllowedCrackOpening AllowedCrackOpening { get; set; }
}

public interface ICircularEnvelopeResult
{
    List<ICircularSectionValidityDomain> SectionValidityDomains { get; set; }
}

public class CircularEnvelopeResult : ICircularEnvelopeResult
{
    public List<ICircularSectionValidityDomain> SectionValidityDomains { get; set; } = new();
}

/// <summary>
/// A steel section available at a level.
/// </summary>
public interface ICircularSteelSectionSet
{
    Length Level { get; set; }
    Area Section { get; set; }
}

public class CircularSteelSectionSet : ICircularSteelSectionSet
{
    public Length Level { get; set; }
    public Area Section { get; set; }
}

/// <summary>
/// Steel sections along the depth, from the highest level down.
/// </summary>
public interface ICircularSteelSectionsDiagram
{
    List<ICircularSteelSectionSet> Diagram { get; set; }
}

public class CircularSteelSectionsDiagram : ICircularSteelSectionsDiagram
{
    public List<ICircularSteelSectionSet> Diagram { get; set; } = new();
}

public interface IAvailableCircularSteelSectionsDiagrams
{
    ICircularSteelSectionsDiagram LongitudinalDiagram { get; set; }
    ICircularSteelSectionsDiagram TransversalDiagram { get; set; }
}

public class AvailableCircularSteelSectionsDiagrams : IAvailableCircularSteelSectionsDiagrams
{
    public ICircularSteelSectionsDiagram LongitudinalDiagram { get; set; } = new CircularSteelSectionsDiagram();
    public ICircularSteelSectionsDiagram TransversalDiagram { get; set; } = new CircularSteelSectionsDiagram();
}

/// <summary>
/// Check of a circular cage: the section, the SLS limits along the depth, the steel the cage
/// provides and the minimal and maximal steel sections.
/// </summary>
public interface ICircularCageResults
{
    CircularSection CircularSection { get; set; }
    Length OffsetLength { get; set; }
    ICircularEnvelopeResult EnvelopeResult { get; set; }
    IAvailableCircularSteelSectionsDiagrams PracticalSteelSections { get; set; }
    Area MaximalLongitudinalSteelSection { get; set; }
    Area MinimalLongitudinalSteelSection { get; set; }
    Area MinimalTransversalSteelSection { get; set; }
}

public class CircularCageResults : ICircularCageResults
{
    public CircularSection CircularSection { get; set; }
    public Length OffsetLength { get; set; } = Length.Zero;
    public ICircularEnvelopeResult EnvelopeResult { get; set; } = new CircularEnvelopeResult();
    public IAvailableCircularSteelSectionsDiagrams PracticalSteelSections { get; set; } = new AvailableCircularSteelSectionsDiagrams();
    public Area MaximalLongitudinalSteelSection { get; set; } = Area.Zero;
    public Area MinimalLongitudinalSteelSection { get; set; } = Area.Zero;
    public Area MinimalTransversalSteelSection { get; set; } = Area.Zero;
}
