using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Circular;

namespace KernelReinforcedConcrete.Circular.UlsFlexural;

/// <summary>
/// Turns the ULS strain diagrams into the N-M interaction diagram: one segment per region, in
/// Region1…Region5 order, each with its points sorted by N. The negative diagram (bending in the
/// opposite direction) is filled only when the inversed diagrams were computed.
/// </summary>
public class CircularUlsInteractionDiagramGenerator {
	public IInteractionDiagramUls GetUlsInteractionDiagram(CircularUlsFlexuralResults circularUlsFlexuralResults) {
		InteractionDiagramUls interactionDiagram = new();
		interactionDiagram.UlsPositiveInteractionDiagram.AddRange(GetSegments(circularUlsFlexuralResults, false));
		interactionDiagram.UlsNegativeInteractionDiagram.AddRange(GetSegments(circularUlsFlexuralResults, true));
		return interactionDiagram;
	}

	private List<IInteractionDiagramSegment> GetSegments(CircularUlsFlexuralResults results, bool isInversed) {
		List<IInteractionDiagramSegment> segments = [];

		foreach(EnumRegion region in Enum.GetValues<EnumRegion>()) {
			List<IResistantResultantTorsor> points = results.ResultsPerStrainDiagram
				.Where(r => r.IsInversed == isInversed && r.Region == region)
				.OrderBy(r => r.N.Meganewtons)
				.Select(r => (IResistantResultantTorsor)new ResistantResultantTorsor { N = r.N, M = r.M })
				.ToList();

			if(points.Count > 0)
				segments.Add(new InteractionDiagramSegment { Points = points });
		}

		return segments;
	}
}
