using KernelReinforcedConcrete.Circular.Shared;
using KernelReinforcedConcrete.Shared;
using ScageBusinessLibrary.Results.Circular;
using UnitsNet;

namespace KernelReinforcedConcrete.Circular.UlsFlexural;

/// <summary>
/// Neutral axis of a circular section: the line perpendicular to the bending direction u at the
/// level where the strain (or stress) is zero. Points above it (along u) are compressed.
/// </summary>
public class NeutralAxis {
	/// <summary>
	/// Neutral axis of the uncracked homogeneous section under the torsor: σ = N/A + M·h/I is zero at
	/// h = −N·I/(A·M) = −N·R²/(4·M). Without moment the whole section has the sign of N.
	/// </summary>
	public NeutralAxis(AppliedTorsor appliedTorsor, CircularSection circularSection)
		: this(appliedTorsor, GetHomogeneousLevel(appliedTorsor, circularSection)) {
	}

	internal NeutralAxis(AppliedTorsor appliedTorsor, double level) {
		Direction = CircularSectionModel.GetDirection(appliedTorsor);
		_level = level;
		// N = 0 and M = 0: there is no stress, hence no side.
		IsEmpty = double.IsNaN(level);
	}

	internal (double Ux, double Uy) Direction {
		get;
	}

	/// <summary>
	/// Level of the axis from the centre along the bending direction, in m; ±∞ when the whole
	/// section has one sign (kept as a double: UnitsNet 5 takes no infinity).
	/// </summary>
	private readonly double _level;

	private bool IsEmpty {
		get;
	}

	/// <summary>
	/// Signed distance from the axis, positive on the compressed side.
	/// </summary>
	public Length GetDistanceFromPoint(Point2D point) {
		if(IsEmpty)
			return Length.Zero;

		double h = point.X.Meters * Direction.Ux + point.Y.Meters * Direction.Uy;
		return Length.FromMeters(double.IsInfinity(_level) ? Math.Sign(h - _level) * double.MaxValue : h - _level);
	}

	public EnumStressStatus GetPointStatus(Point2D point) {
		if(IsEmpty)
			return EnumStressStatus.None;

		double h = point.X.Meters * Direction.Ux + point.Y.Meters * Direction.Uy;
		if(h > _level)
			return EnumStressStatus.Compression;
		return h < _level ? EnumStressStatus.Traction : EnumStressStatus.None;
	}

	private static double GetHomogeneousLevel(AppliedTorsor appliedTorsor, CircularSection circularSection) {
		double n = appliedTorsor.N.Meganewtons;
		double m = appliedTorsor.Mres.MeganewtonMeters;
		double radius = circularSection.Diameter.Meters / 2;

		if(m == 0)
			return n > 0 ? double.NegativeInfinity : n < 0 ? double.PositiveInfinity : double.NaN;

		return -n * radius * radius / (4 * m);
	}
}
