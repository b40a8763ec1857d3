using KernelReinforcedConcrete.Circular.Shared;
using KernelReinforcedConcrete.Shared;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace KernelReinforcedConcrete.Circular.SlsFlexural {
/// <summary>
/// Elastic SLS analysis of a cracked circular section: plane sections, concrete linear in
/// compression and without tension, steel αE times the concrete stress at its level, in tension and
/// compression. A stress state is σ(h) = a + b·h (concrete MPa, h the level along the bending
/// direction from the centre, compressed side up).
/// The allowed stresses: concrete ≤ concreteMax; steel within ± steelAllowed in the frequent
/// situation and ± steel2 otherwise; the mean compression N/A ≤ concreteMean when ensureMeanStress.
/// </summary>
public class CircularSlsFlexuralService {
	private readonly CircularSection _circularSection;
	private readonly CircularSectionModel _model;
	private readonly double _alphaE;
	private readonly Pressure _concreteMax;
	private readonly Pressure _concreteMean;
	private readonly Pressure _steelLimit;
	private readonly bool _ensureMeanStress;

	public CircularSlsFlexuralService(CircularSection circularSection,
		ICircularSteelReinforcementDescription steelReinforcement,
		double alphaE,
		EnumSlsSituation slsSituation,
		Pressure concreteMax,
		Pressure concreteMean,
		Pressure steelAllowed,
		Pressure steel2,
		bool ensureMeanStress) {
		_circularSection = circularSection;
		_model = new CircularSectionModel(circularSection, steelReinforcement);
		_alphaE = alphaE;
		_concreteMax = concreteMax;
		_concreteMean = concreteMean;
		_steelLimit = slsSituation == EnumSlsSituation.Frequent ? steelAllowed : steel2;
		_ensureMeanStress = ensureMeanStress;
	}

	private double Radius => _model.Radius;

	/// <summary>
	/// Stress diagram under the torsor and, when asked, the limit diagram at the same axial force:
	/// the moment is raised by BendingStep up to BendingMax until an allowed stress is exceeded,
	/// then the crossing is refined by bisection.
	/// </summary>
	public CircularSlsFlexuralSingleDiagramResults GetSlsStressDiagram(AppliedTorsor appliedTorsor, bool calculateLimitDiagram) {
		var direction = CircularSectionModel.GetDirection(appliedTorsor);
		double n = appliedTorsor.N.Meganewtons;

		CircularSlsFlexuralSingleDiagramResults results = new() {
			SlsStressDiagram = GetStressDiagram(appliedTorsor, direction, n, appliedTorsor.Mres.MeganewtonMeters)
		};

		if(calculateLimitDiagram)
			results.SlsStressLimitDiagram = GetStressDiagram(appliedTorsor, direction, n, GetLimitBending(direction, n));

		return results;
	}

	/// <summary>
	/// SLS interaction diagram in the direction given by the tangent line (its normal points to the
	/// compressed side), built directly from the stress states at the limits: first the steel at its
	/// limit while the top concrete goes from tension to its limit, then the top concrete at its
	/// limit while the bottom fibre goes up to the uniform state.
	/// </summary>
	public IInteractionDiagramSls GetInteractionDiagramResultsWithoutIteration(AppliedTorsor appliedTorsor, Line tangentParallelAxisToNeutralAxis,
		bool includeInversedDiagrams) {
		double norm = Math.Sqrt(tangentParallelAxisToNeutralAxis.A * tangentParallelAxisToNeutralAxis.A +
			tangentParallelAxisToNeutralAxis.B * tangentParallelAxisToNeutralAxis.B);
		var direction = norm > 0
			? (tangentParallelAxisToNeutralAxis.A / norm, tangentParallelAxisToNeutralAxis.B / norm)
			: CircularSectionModel.GetDirection(appliedTorsor);

		return GetInteractionDiagram(direction, includeInversedDiagrams);
	}

	/// <summary>
	/// SLS interaction diagram for bending about the X axis, positive direction only.
	/// </summary>
	public IInteractionDiagramSls GetInteractionDiagramResultsWithoutIteration() {
		return GetInteractionDiagram((0d, 1d), false);
	}

	private IInteractionDiagramSls GetInteractionDiagram((double Ux, double Uy) direction, bool includeInversedDiagrams) {
		(double Ux, double Uy) opposite = (-direction.Ux, -direction.Uy);
		return new InteractionDiagramSls {
			SlsPositiveInteractionDiagram = GetLimitSegment(direction, false, false),
			SlsNegativeInteractionDiagram = includeInversedDiagrams ? GetLimitSegment(opposite, true, false) : new InteractionDiagramSegment(),
			SlsPositiveInteractionDiagramOnlyConcrete = GetLimitSegment(direction, false, true),
			SlsNegativeInteractionDiagramOnlyConcrete = includeInversedDiagrams ? GetLimitSegment(opposite, true, true) : new InteractionDiagramSegment()
		};
	}

	/// <summary>
	/// Points (N, M) of the limit states, sorted by N. With onlyConcrete the section is taken without
	/// its steel: the top concrete at its limit, the neutral axis going down from the top fibre to
	/// the uniform state.
	/// </summary>
	private IInteractionDiagramSegment GetLimitSegment((double Ux, double Uy) direction, bool isInversed, bool onlyConcrete) {
		int count = 2 * ConstantValues.HalfOfNumberOfValuesDiscreteReinforcementDistribution;
		double concreteMax = _concreteMax.Megapascals;
		List<(double A, double B)> states = [];

		if(onlyConcrete || _model.Bars.Count == 0) {
			// Neutral axis from the top fibre (nothing compressed) to the bottom fibre, then the
			// bottom stress from 0 to the limit.
			for(int i = 1; i <= count; i++) {
				double neutralAxis = Radius - 2 * Radius * i / count;
				double slope = concreteMax / (Radius - neutralAxis);
				states.Add((-slope * neutralAxis, slope));
			}
			for(int i = 1; i <= count; i++) {
				double bottom = concreteMax * i / count;
				double slope = (concreteMax - bottom) / (2 * Radius);
				states.Add((concreteMax - slope * Radius, slope));
			}
		}
		else {
			double steelLevel = _model.GetLowestSteelLevel(direction);
			double steelStress = -_steelLimit.Megapascals / _alphaE;
			// Steel at its limit, top concrete from the uniform tension up to its limit.
			for(int i = 0; i <= count; i++) {
				double top = steelStress + (concreteMax - steelStress) * i / count;
				double slope = (top - steelStress) / (Radius - steelLevel);
				states.Add((top - slope * Radius, slope));
			}
			// Top concrete at its limit, bottom fibre up to the uniform compression.
			double bottomStart = concreteMax - (concreteMax - steelStress) / (Radius - steelLevel) * 2 * Radius;
			for(int i = 1; i <= count; i++) {
				double bottom = bottomStart + (concreteMax - bottomStart) * i / count;
				double slope = (concreteMax - bottom) / (2 * Radius);
				states.Add((concreteMax - slope * Radius, slope));
			}
		}

		List<IResistantResultantTorsor> points = states
			.Select(s => onlyConcrete ? GetConcreteEfforts(s.A, s.B) : GetEfforts(direction, s.A, s.B))
			.OrderBy(e => e.N)
			.Select(e => (IResistantResultantTorsor)new ResistantResultantTorsor {
				N = Force.FromMeganewtons(e.N),
				M = Torque.FromMeganewtonMeters(isInversed ? -e.M : e.M)
			})
			.ToList();

		return new InteractionDiagramSegment { Points = points };
	}

	/// <summary>
	/// Largest moment (MN·m) at the axial force n for which no allowed stress is exceeded, within
	/// BendingMax.
	/// </summary>
	private double GetLimitBending((double Ux, double Uy) direction, double n) {
		if(IsExceeded(direction, n, 0))
			return 0;

		double step = ConstantValues.BendingStep.MeganewtonMeters;
		double max = ConstantValues.BendingMax.MeganewtonMeters;
		double low = 0, high = double.NaN;

		for(double m = step; m <= max + 1e-9; m += step) {
			if(IsExceeded(direction, n, m)) {
				high = m;
				break;
			}
			low = m;
		}

		if(double.IsNaN(high))
			return low;

		for(int i = 0; i < ConstantValues.MaxIterations && high - low > 1e-6; i++) {
			double middle = (low + high) / 2;
			if(IsExceeded(direction, n, middle))
				high = middle;
			else
				low = middle;
		}

		return low;
	}

	private bool IsExceeded((double Ux, double Uy) direction, double n, double m) {
		var (a, b) = GetStressState(direction, n, m);
		double tolerance = ConstantValues.TolStress.Megapascals;

		if(a + b * Radius > _concreteMax.Megapascals + tolerance)
			return true;

		double steelLimit = _steelLimit.Megapascals + tolerance;
		foreach(var bar in _model.Bars) {
			double stress = _alphaE * (a + b * _model.GetLevel(bar.X, bar.Y, direction));
			if(Math.Abs(stress) > steelLimit)
				return true;
		}

		return _ensureMeanStress && n / _circularSection.Area.SquareMeters > _concreteMean.Megapascals + tolerance;
	}

	/// <summary>
	/// Efforts (MN, MN·m) of the stress state σ(h) = a + b·h.
	/// </summary>
	private (double N, double M) GetEfforts((double Ux, double Uy) direction, double a, double b) {
		var concrete = GetConcreteEfforts(a, b);
		var steel = _model.GetSteelEfforts(h => _alphaE * (a + b * h), direction);
		return (concrete.N + steel.N, concrete.M + steel.M);
	}

	private (double N, double M) GetConcreteEfforts(double a, double b) {
		double lowest = b > 0 ? -a / b : a > 0 ? double.NegativeInfinity : double.PositiveInfinity;
		return _model.GetConcreteEfforts(h => Math.Max(0, a + b * h), lowest);
	}

	/// <summary>
	/// Stress state (a, b) in equilibrium with (n, m), m ≥ 0. The states (cos φ, sin φ / R) sweep
	/// from uniform compression (φ = 0) through pure bending to uniform tension (φ = π), and the
	/// direction of their efforts in the (N, M/R) plane turns the same way: φ is found by bisection
	/// on that direction, then the state is scaled to the applied efforts.
	/// </summary>
	private (double A, double B) GetStressState((double Ux, double Uy) direction, double n, double m) {
		if(n == 0 && m == 0)
			return (0, 0);

		double target = Math.Atan2(m / Radius, n);
		double AngleAt(double phi) {
			var efforts = GetEfforts(direction, Math.Cos(phi), Math.Sin(phi) / Radius);
			double angle = Math.Atan2(efforts.M / Radius, efforts.N);
			// Near uniform tension a slightly negative moment must stay next to π, not jump to −π.
			return angle < -Math.PI / 2 ? angle + 2 * Math.PI : angle;
		}

		double low = 0, high = Math.PI;
		for(int i = 0; i < ConstantValues.MaxIterations && high - low > 1e-12; i++) {
			double middle = (low + high) / 2;
			if(AngleAt(middle) < target)
				low = middle;
			else
				high = middle;
		}

		double phiSolution = (low + high) / 2;
		double a = Math.Cos(phiSolution), b = Math.Sin(phiSolution) / Radius;
		var unit = GetEfforts(direction, a, b);
		double scale = Math.Sqrt(n * n + m * m / (Radius * Radius)) / Math.Sqrt(unit.N * unit.N + unit.M * unit.M / (Radius * Radius));
		return (a * scale, b * scale);
	}

	private SlsStressDiagram GetStressDiagram(AppliedTorsor appliedTorsor, (double Ux, double Uy) direction, double n, double m) {
		var (a, b) = GetStressState(direction, n, m);
		var efforts = GetEfforts(direction, a, b);
		double diameter = 2 * Radius;

		// In the line's frame x = h + R.
		SlsStressDiagramLine line = new(appliedTorsor, b, a - b * Radius, _circularSection.Diameter,
			new Line(direction.Ux, direction.Uy, Radius),
			_model.GetIntersectionPointsWithCircle(b != 0 ? -a / b : double.NaN, direction));

		double concreteTop = line.GetYFromX(diameter);
		double concreteBottom = line.GetYFromX(0);
		double highestSteel = _model.GetHighestSteelLevel(direction);
		double lowestSteel = _model.GetLowestSteelLevel(direction);
		List<double> steelStresses = _model.Bars.Select(bar => _alphaE * (a + b * _model.GetLevel(bar.X, bar.Y, direction))).ToList();
		if(steelStresses.Count == 0)
			steelStresses.Add(_alphaE * concreteBottom);

		SlsStressDiagram diagram = new() {
			IsInversed = false,
			SlsStressDiagramLine = line,
			TotalResistantEfforts = new ResistantResultantTorsor {
				N = Force.FromMeganewtons(efforts.N),
				M = Torque.FromMeganewtonMeters(efforts.M)
			}
		};
		diagram.MaterialStressSet.Concrete.Top = Pressure.FromMegapascals(concreteTop);
		diagram.MaterialStressSet.Concrete.Bottom = Pressure.FromMegapascals(concreteBottom);
		diagram.MaterialStressSet.Steel.Top = Pressure.FromMegapascals(_alphaE * (a + b * highestSteel));
		diagram.MaterialStressSet.Steel.Bottom = Pressure.FromMegapascals(_alphaE * (a + b * lowestSteel));
		diagram.MaterialExtremumStress.Concrete.Maximum = Pressure.FromMegapascals(Math.Max(concreteTop, concreteBottom));
		diagram.MaterialExtremumStress.Concrete.Minimum = Pressure.FromMegapascals(Math.Min(concreteTop, concreteBottom));
		diagram.MaterialExtremumStress.Steel.Maximum = Pressure.FromMegapascals(steelStresses.Max());
		diagram.MaterialExtremumStress.Steel.Minimum = Pressure.FromMegapascals(steelStresses.Min());
		return diagram;
	}
}
}
