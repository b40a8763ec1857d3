using ScageBusinessLibrary.Results.Circular;
using UnitsNet;

namespace KernelReinforcedConcrete.Circular.SlsFlexural {
/// <summary>
/// Concrete stress line of an SLS diagram, σ(x) = Slope·x + OrdinateAtOrigin in MPa, x in m being
/// the distance from TangentParallelAxisToNeutralAxis, the tangent to the circle on the tensioned
/// side: x = 0 at the bottom fibre, x = D at the top fibre.
/// </summary>
public class SlsStressDiagramLine {
	public SlsStressDiagramLine(IAppliedTorsor appliedTorsor, double slope, double ordinateAtOrigin, Length diameter,
		Line tangentParallelAxisToNeutralAxis, List<Point2D> intersectionPointsWithCircle) {
		AppliedTorsor = appliedTorsor;
		Slope = slope;
		OrdinateAtOrigin = ordinateAtOrigin;
		TangentParallelAxisToNeutralAxis = tangentParallelAxisToNeutralAxis;
		IntersectionPointsWithCircle = intersectionPointsWithCircle;

		// Height of the compressed concrete measured from the top fibre, between 0 and D.
		if(slope != 0)
			CompressedHeigth = Length.FromMeters(Math.Clamp(diameter.Meters + ordinateAtOrigin / slope, 0, diameter.Meters));
		else
			CompressedHeigth = ordinateAtOrigin > 0 ? diameter : Length.Zero;
	}

	public IAppliedTorsor AppliedTorsor {
		get;
	}

	public double Slope {
		get;
	}

	public double OrdinateAtOrigin {
		get;
	}

	public Length CompressedHeigth {
		get;
	}

	public Line TangentParallelAxisToNeutralAxis {
		get;
	}

	/// <summary>
	/// The two points where the neutral axis cuts the circle, none when it lies outside.
	/// </summary>
	public List<Point2D> IntersectionPointsWithCircle {
		get;
	}

	/// <summary>
	/// Concrete stress (MPa) at the distance x (m) from the tangent.
	/// </summary>
	public double GetYFromX(double x) {
		return Slope * x + OrdinateAtOrigin;
	}

	/// <summary>
	/// Distance (m) from the tangent where the concrete stress is y (MPa). A uniform diagram has
	/// that stress everywhere: the bottom fibre (0) is returned.
	/// </summary>
	public double GetXFromY(double y) {
		if(Slope == 0)
			return 0;
		return (y - OrdinateAtOrigin) / Slope;
	}
}
}
