namespace KernelReinforcedConcrete.Circular.UlsFlexural;

/// <summary>
/// Plane strain diagram of the section: ε(h) = Slope·h + OrdinateAtOrigin, h being the level in m
/// measured from the centre along the bending direction, compression positive.
/// </summary>
public class StrainDiagram {
	public StrainDiagram(double slope, double ordinateAtOrigin) {
		Slope = slope;
		OrdinateAtOrigin = ordinateAtOrigin;
	}

	/// <summary>
	/// Line through the two (level, strain) points.
	/// </summary>
	public static StrainDiagram FromTwoPoints(double h1, double epsilon1, double h2, double epsilon2) {
		double slope = (epsilon2 - epsilon1) / (h2 - h1);
		return new StrainDiagram(slope, epsilon1 - slope * h1);
	}

	public double Slope {
		get;
	}

	public double OrdinateAtOrigin {
		get;
	}

	public double GetStrain(double h) {
		return Slope * h + OrdinateAtOrigin;
	}

	/// <summary>
	/// Level of zero strain; ±∞ for a uniform diagram.
	/// </summary>
	public double NeutralAxisLevel => Slope != 0 ? -OrdinateAtOrigin / Slope : OrdinateAtOrigin >= 0 ? double.NegativeInfinity : double.PositiveInfinity;
}
