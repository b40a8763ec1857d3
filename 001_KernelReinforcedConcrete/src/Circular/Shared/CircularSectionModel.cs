using KernelReinforcedConcrete.Shared;
using ScageBusinessLibrary.Results.Circular;

namespace KernelReinforcedConcrete.Circular.Shared {
/// <summary>
/// Section model shared by the circular ULS and SLS services: the concrete disc and the steel
/// reinforcement as a list of points (X, Y in m, area in m²). A continuous ring is spread over
/// evenly spaced points. The bending direction u is a unit vector of the section plane; a level h
/// is the coordinate of a point along u, measured from the centre, positive on the compressed side.
/// </summary>
internal class CircularSectionModel {
	/// <summary>
	/// Number of points a continuous ring is spread over.
	/// </summary>
	private static int ContinuousRingPointCount => 4 * ConstantValues.HalfOfNumberOfValuesContinuousReinforcementDistribution;

	/// <summary>
	/// Number of strips the compressed part of the disc is cut into.
	/// </summary>
	private const int ConcreteStripCount = 200;

	public CircularSectionModel(CircularSection circularSection, ICircularSteelReinforcementDescription steelReinforcement) {
		Radius = circularSection.Diameter.Meters / 2;
		Bars = [];

		if(steelReinforcement is null)
			return;

		switch(steelReinforcement.SteelReinforcementDistribution) {
		case EnumCircularSteelReinforcementDistribution.Discrete:
			for(int i = 0; i < steelReinforcement.PositionedBars.Count; i++) {
				var bar = steelReinforcement.PositionedBars[i];
				Bars.Add(new SteelPoint(bar.X.Meters, bar.Y.Meters,
					steelReinforcement.AvailableSectionRatio[i] * bar.BarType.NominalSection.SquareMeters));
			}
			break;

		case EnumCircularSteelReinforcementDistribution.Continuous:
			double ringRadius = steelReinforcement.ContinuousSteelPositionFromCenter.Meters;
			// Each point carries the ring's linear density times its share of the perimeter, so the
			// points add up to the total area ratio·πD²/4.
			double pointArea = steelReinforcement.ContinuousSteelLinearDensity.SquareMeters * 2 * Math.PI * ringRadius /
				ContinuousRingPointCount;
			for(int i = 0; i < ContinuousRingPointCount; i++) {
				double angle = 2 * Math.PI * (i + 0.5) / ContinuousRingPointCount;
				Bars.Add(new SteelPoint(ringRadius * Math.Cos(angle), ringRadius * Math.Sin(angle), pointArea));
			}
			break;
		}
	}

	public double Radius {
		get;
	}

	public List<SteelPoint> Bars {
		get;
	}

	/// <summary>
	/// The compressed side of the section lies in the direction of the moment vector turned by a
	/// quarter turn: Mx alone compresses +Y, My alone compresses +X. Without any moment the
	/// direction defaults to +Y (bending about the X axis).
	/// </summary>
	public static (double Ux, double Uy) GetDirection(AppliedTorsor torsor) {
		double mx = torsor.Mx.MeganewtonMeters;
		double my = torsor.My.MeganewtonMeters;
		double norm = Math.Sqrt(mx * mx + my * my);
		return norm > 0 ? (my / norm, mx / norm) : (0d, 1d);
	}

	public double GetLevel(double x, double y, (double Ux, double Uy) u) {
		return x * u.Ux + y * u.Uy;
	}

	/// <summary>
	/// Level of the most tensioned steel (the lowest along u). Without steel the bottom fibre.
	/// </summary>
	public double GetLowestSteelLevel((double Ux, double Uy) u) {
		return Bars.Count > 0 ? Bars.Min(b => GetLevel(b.X, b.Y, u)) : -Radius;
	}

	public double GetHighestSteelLevel((double Ux, double Uy) u) {
		return Bars.Count > 0 ? Bars.Max(b => GetLevel(b.X, b.Y, u)) : Radius;
	}

	/// <summary>
	/// Width of the disc at level h: 2·√(R² − h²).
	/// </summary>
	public double GetWidth(double h) {
		return 2 * Math.Sqrt(Math.Max(0, Radius * Radius - h * h));
	}

	/// <summary>
	/// Axial force (MN, compression positive) and moment about the centre (MN·m) of the concrete
	/// between the levels lowest and R, for a stress law given in MPa as a function of the level.
	/// Midpoint rule over ConcreteStripCount strips.
	/// </summary>
	public (double N, double M) GetConcreteEfforts(Func<double, double> stressAtLevel, double lowest) {
		double from = Math.Max(-Radius, lowest);
		if(from >= Radius)
			return (0, 0);

		double dh = (Radius - from) / ConcreteStripCount;
		double n = 0, m = 0;
		for(int i = 0; i < ConcreteStripCount; i++) {
			double h = from + (i + 0.5) * dh;
			double force = stressAtLevel(h) * GetWidth(h) * dh;
			n += force;
			m += force * h;
		}

		return (n, m);
	}

	/// <summary>
	/// Axial force and moment of the steel for a stress law (MPa) given as a function of the level.
	/// </summary>
	public (double N, double M) GetSteelEfforts(Func<double, double> stressAtLevel, (double Ux, double Uy) u) {
		double n = 0, m = 0;
		foreach(var bar in Bars) {
			double h = GetLevel(bar.X, bar.Y, u);
			double force = stressAtLevel(h) * bar.Area;
			n += force;
			m += force * h;
		}

		return (n, m);
	}

	/// <summary>
	/// Points where the line at level h (perpendicular to u) meets the circle, none when it lies
	/// outside the section.
	/// </summary>
	public List<Point2D> GetIntersectionPointsWithCircle(double h, (double Ux, double Uy) u) {
		if(double.IsNaN(h) || Math.Abs(h) >= Radius)
			return [];

		double halfChord = Math.Sqrt(Radius * Radius - h * h);
		// w = u turned by a quarter turn, along the neutral axis.
		double wx = -u.Uy, wy = u.Ux;
		return [
			new Point2D(UnitsNet.Length.FromMeters(h * u.Ux + halfChord * wx), UnitsNet.Length.FromMeters(h * u.Uy + halfChord * wy)),
			new Point2D(UnitsNet.Length.FromMeters(h * u.Ux - halfChord * wx), UnitsNet.Length.FromMeters(h * u.Uy - halfChord * wy))
		];
	}

	internal record SteelPoint(double X, double Y, double Area);
}
}
