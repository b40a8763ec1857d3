using KernelReinforcedConcrete.Circular.Shared;
using KernelReinforcedConcrete.Shared;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace KernelReinforcedConcrete.Circular.UlsFlexural;

/// <summary>
/// ULS flexural analysis of a circular reinforced-concrete section by strain compatibility.
/// Concrete follows the parabola-rectangle law σc = fcd·[1 − (1 − εc/εc2)ⁿ] up to εc2, then fcd up
/// to εcu2, and takes no tension; steel follows its design law (bilinear, horizontal or inclined
/// branch) symmetrically in tension and compression. The strain diagrams run through the pivots:
/// Region1 pivot A with the top fibre from −εud to 0 (fully tensioned), Region2 pivot A with the top
/// fibre from 0 to εcu2, Region3 pivot B with the most tensioned steel from −εud to −εyd, Region4
/// pivot B with the steel from −εyd until the bottom fibre reaches 0, Region5 pivot C (εc2 at
/// (1 − εc2/εcu2)·D from the top) until the section is uniformly at εc2. Along this path the
/// resisting axial force grows from full tension to full compression.
/// </summary>
public class CircularUlsFlexuralService {
	/// <summary>
	/// Ultimate steel strain used at pivot A when the steel gives none (10 ‰).
	/// </summary>
	private const double DefaultEpsilonUd = 0.01;

	public CircularUlsFlexuralResults GetCircularUlsFlexuralResults(CircularUlsFlexuralInput input) {
		CircularSectionModel model = new(input.CircularSection, input.SteelReinforcement);
		var direction = CircularSectionModel.GetDirection(input.UlsResultantTorsor);
		// Discrete cages get more points per region than a continuous ring, whose diagram is
		// smoother.
		int pointsPerRegion = input.SteelReinforcement?.SteelReinforcementDistribution == EnumCircularSteelReinforcementDistribution.Continuous
			? ConstantValues.HalfOfNumberOfValuesContinuousReinforcementDistribution
			: ConstantValues.HalfOfNumberOfValuesDiscreteReinforcementDistribution;

		CircularUlsFlexuralResults results = new() {
			ResultsPerStrainDiagram = GetResultsAlongDomain(model, input, direction, false, pointsPerRegion)
		};

		if(input.IncludeInversedDiagrams)
			results.ResultsPerStrainDiagram.AddRange(GetResultsAlongDomain(model, input, (-direction.Ux, -direction.Uy), true, pointsPerRegion));

		results.NeutralAxis = GetNeutralAxis(model, input, direction);
		return results;
	}

	private List<CircularUlsStrainDiagramResults> GetResultsAlongDomain(CircularSectionModel model, CircularUlsFlexuralInput input,
		(double Ux, double Uy) direction, bool isInversed, int pointsPerRegion) {
		List<CircularUlsStrainDiagramResults> results = [];

		for(int region = 0; region < 5; region++) {
			for(int i = 0; i <= pointsPerRegion; i++) {
				double t = region + (double)i / pointsPerRegion;
				StrainDiagram strainDiagram = GetStrainDiagram(model, input, direction, t, out EnumPivot pivot);
				(double n, double m) = GetResistingEfforts(model, input, direction, strainDiagram);

				results.Add(new CircularUlsStrainDiagramResults {
					StrainDiagram = strainDiagram,
					Pivot = pivot,
					Region = (EnumRegion)region,
					IsInversed = isInversed,
					N = Force.FromMeganewtons(n),
					// The moment of an inversed diagram acts in the opposite direction.
					M = Torque.FromMeganewtonMeters(isInversed ? -m : m)
				});
			}
		}

		return results;
	}

	/// <summary>
	/// Strain diagram at the position t ∈ [0, 5] along the domain; region k covers [k, k+1].
	/// </summary>
	internal StrainDiagram GetStrainDiagram(CircularSectionModel model, CircularUlsFlexuralInput input,
		(double Ux, double Uy) direction, double t, out EnumPivot pivot) {
		double epsilonCu2 = input.ConcreteDesign.EpsilonCu2;
		double epsilonC2 = input.ConcreteDesign.EpsilonC2;
		double epsilonUd = GetEpsilonUd(input.SteelDesign);
		double epsilonYd = Math.Min(input.SteelDesign.EpsilonE, epsilonUd);

		double top = model.Radius;
		double bottom = -model.Radius;
		double steel = model.GetLowestSteelLevel(direction);
		// A steel level above the centre cannot pivot the diagram; the bottom fibre then does.
		if(steel >= 0)
			steel = bottom;

		int region = Math.Min(4, (int)Math.Floor(t));
		double s = t - region;

		switch(region) {
		case 0:
			pivot = EnumPivot.A;
			return StrainDiagram.FromTwoPoints(steel, -epsilonUd, top, -epsilonUd * (1 - s));
		case 1:
			pivot = EnumPivot.A;
			return StrainDiagram.FromTwoPoints(steel, -epsilonUd, top, s * epsilonCu2);
		case 2:
			pivot = EnumPivot.B;
			return StrainDiagram.FromTwoPoints(steel, -epsilonUd + s * (epsilonUd - epsilonYd), top, epsilonCu2);
		case 3: {
			pivot = EnumPivot.B;
			// Steel strain when the bottom fibre reaches zero.
			double steelStrainAtEnd = epsilonCu2 * (steel - bottom) / (top - bottom);
			return StrainDiagram.FromTwoPoints(steel, -epsilonYd + s * (steelStrainAtEnd + epsilonYd), top, epsilonCu2);
		}
		default: {
			pivot = EnumPivot.C;
			double pivotC = top - (1 - epsilonC2 / epsilonCu2) * (top - bottom);
			double bottomStrain = s * epsilonC2;
			// At s = 1 the diagram is uniform at εc2.
			return s < 1
				? StrainDiagram.FromTwoPoints(bottom, bottomStrain, pivotC, epsilonC2)
				: new StrainDiagram(0, epsilonC2);
		}
		}
	}

	/// <summary>
	/// Axial force (MN, compression positive) and moment about the centre (MN·m) resisted under a
	/// strain diagram.
	/// </summary>
	internal (double N, double M) GetResistingEfforts(CircularSectionModel model, CircularUlsFlexuralInput input,
		(double Ux, double Uy) direction, StrainDiagram strainDiagram) {
		double fcd = input.ConcreteDesign.GetFcd(input.UlsSituation).Megapascals;
		double epsilonC2 = input.ConcreteDesign.EpsilonC2;
		double exponent = input.ConcreteDesign.N;

		double ConcreteStress(double h) {
			double epsilon = strainDiagram.GetStrain(h);
			if(epsilon <= 0)
				return 0;
			return epsilon < epsilonC2 ? fcd * (1 - Math.Pow(1 - epsilon / epsilonC2, exponent)) : fcd;
		}

		double SteelStress(double h) {
			double epsilon = strainDiagram.GetStrain(h);
			return Math.Sign(epsilon) * input.SteelDesign.Sigma(Math.Abs(epsilon)).Megapascals;
		}

		double neutralAxisLevel = strainDiagram.NeutralAxisLevel;
		var concrete = model.GetConcreteEfforts(ConcreteStress, double.IsPositiveInfinity(neutralAxisLevel) ? model.Radius : neutralAxisLevel);
		var steel = model.GetSteelEfforts(SteelStress, direction);
		return (concrete.N + steel.N, concrete.M + steel.M);
	}

	/// <summary>
	/// Neutral axis of the ULS strain diagram that resists the applied axial force, found by
	/// bisection along the domain, the resisting axial force growing with t. An axial force outside
	/// the domain gives the neutral axis of the homogeneous section.
	/// </summary>
	private NeutralAxis GetNeutralAxis(CircularSectionModel model, CircularUlsFlexuralInput input, (double Ux, double Uy) direction) {
		double target = input.UlsResultantTorsor.N.Meganewtons;
		double NAt(double t) => GetResistingEfforts(model, input, direction, GetStrainDiagram(model, input, direction, t, out _)).N;

		double low = 0, high = 5;
		if(target < NAt(low) || target > NAt(high))
			return new NeutralAxis(input.UlsResultantTorsor, input.CircularSection);

		for(int i = 0; i < ConstantValues.MaxIterations && high - low > 1e-6; i++) {
			double middle = (low + high) / 2;
			if(NAt(middle) < target)
				low = middle;
			else
				high = middle;
		}

		StrainDiagram strainDiagram = GetStrainDiagram(model, input, direction, (low + high) / 2, out _);
		return new NeutralAxis(input.UlsResultantTorsor, strainDiagram.NeutralAxisLevel);
	}

	private static double GetEpsilonUd(ISteelDesign steelDesign) {
		double epsilonUd = steelDesign.EpsilonUd;
		return epsilonUd > 0 && !double.IsNaN(epsilonUd) ? epsilonUd : DefaultEpsilonUd;
	}
}
