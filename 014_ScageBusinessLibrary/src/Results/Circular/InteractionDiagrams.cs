using ScageBusinessLibrary.Loads;

namespace ScageBusinessLibrary.Results.Circular;

/// <summary>
/// One segment of an N–M interaction diagram: its points in order.
/// </summary>
public interface IInteractionDiagramSegment
{
    List<IResistantResultantTorsor> Points { get; set; }
}

public class InteractionDiagramSegment : IInteractionDiagramSegment
{
    public List<IResistantResultantTorsor> Points { get; set; } = new();
}

/// <summary>
/// ULS interaction diagram, one segment per region, for positive and negative bending, with and
/// without the steel.
/// </summary>
public interface IInteractionDiagramUls
{
    List<IInteractionDiagramSegment> UlsPositiveInteractionDiagram { get; set; }
    List<IInteractionDiagramSegment> UlsNegativeInteractionDiagram { get; set; }
    List<IInteractionDiagramSegment> UlsPositiveDiagramInteractionOnlyConcrete { get; set; }
    List<IInteractionDiagramSegment> UlsNegativeDiagramInteractionOnlyConcrete { get; set; }
}

public class InteractionDiagramUls : IInteractionDiagramUls
{
    public List<IInteractionDiagramSegment> UlsPositiveInteractionDiagram { get; set; } = new();
    public List<IInteractionDiagramSegment> UlsNegativeInteractionDiagram { get; set; } = new();
    public List<IInteractionDiagramSegment> UlsPositiveDiagramInteractionOnlyConcrete { get; set; } = new();
    public List<IInteractionDiagramSegment> UlsNegativeDiagramInteractionOnlyConcrete { get; set; } = new();
}

/// <summary>
/// SLS interaction diagram: one segment for positive and one for negative bending, with and
/// without the steel.
/// </summary>
public interface IInteractionDiagramSls
{
    IInteractionDiagramSegment SlsPositiveInteractionDiagram { get; set; }
    IInteractionDiagramSegment SlsNegativeInteractionDiagram { get; set; }
    IInteractionDiagramSegment SlsPositiveInteractionDiagramOnlyConcrete { get; set; }
    IInteractionDiagramSegment SlsNegativeInteractionDiagramOnlyConcrete { get; set; }
}

public class InteractionDiagramSls : IInteractionDiagramSls
{
    public IInteractionDiagramSegment SlsPositiveInteractionDiagram { get; set; } = new InteractionDiagramSegment();
    public IInteractionDiagramSegment SlsNegativeInteractionDiagram { get; set; } = new InteractionDiagramSegment();
    public IInteractionDiagramSegment SlsPositiveInteractionDiagramOnlyConcrete { get; set; } = new InteractionDiagramSegment();
    public IInteractionDiagramSegment SlsNegativeInteractionDiagramOnlyConcrete { get; set; } = new InteractionDiagramSegment();
}
