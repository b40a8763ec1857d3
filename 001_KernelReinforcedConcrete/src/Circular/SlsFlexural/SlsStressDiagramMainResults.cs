/*
 * Reads the governing concrete and steel stresses from a serviceability stress diagram and
 * compares them with allowed values. When the diagram is inversed, the concrete bottom and the
 * steel top are taken in place of the concrete top and steel bottom. The steel allowance takes the
 * sign of the steel stress, so the fitness and tolerance checks compare values of like sign.
 * EndInteration combines the tolerance checks into a stop condition.
 */
using KernelReinforcedConcrete.Shared;
using UnitsNet;

namespace KernelReinforcedConcrete.Circular.SlsFlexural {
public class SlsStressDiagramMainResults {
	public SlsStressDiagramMainResults(SlsStressDiagram slsStressDiagram,
		Pressure concreteSlsStressAllowed,
		Pressure steelSlsStressAllowed) {
		SlsStressDiagram = slsStressDiagram;

		ConcreteMaximumStress = !SlsStressDiagram.IsInversed ? slsStressDiagram.MaterialStressSet.Concrete.Top : slsStressDiagram.MaterialStressSet.Concrete.Bottom;
		SteelMinimumStress = !SlsStressDiagram.IsInversed ? slsStressDiagram.MaterialStressSet.Steel.Bottom : slsStressDiagram.MaterialStressSet.Steel.Top;

		ConcreteSlsStressAllowed = concreteSlsStressAllowed;
		// Example: a steel stress of −150 MPa with 200 allowed stores −200, and the steel fitness
		// is −150 − (−200) = 50.
		SteelSlsStressAllowed = SteelMinimumStress >= Pressure.Zero ? steelSlsStressAllowed : -steelSlsStressAllowed;
	}

	public SlsStressDiagram SlsStressDiagram {
		get;
		set;
	}

	public Pressure ConcreteSlsStressAllowed {
		get;
		set;
	}
	public Pressure SteelSlsStressAllowed {
		get;
		set;
	}

	public Pressure ConcreteMaximumStress {
		get;
		set;
	}

	public Pressure SteelMinimumStress {
		get;
		set;
	}

	public double ConcreteExtremumStressFitness => ConcreteMaximumStress.Megapascals - ConcreteSlsStressAllowed.Megapascals;
	public double SteelExtremumStressFitness => SteelMinimumStress.Megapascals - SteelSlsStressAllowed.Megapascals;

	/// <summary>
	/// Rounds the stress to three decimals first, so 19.9996 against 20 MPa counts as reached.
	/// </summary>
	public bool IsConcreteStressExceded => ConcreteSlsStressAllowed <= Pressure.FromMegapascals(Math.Round(ConcreteMaximumStress.Megapascals, 3));
	public bool IsSteelStressExceded => SteelMinimumStress.Megapascals <= -Math.Abs(SteelSlsStressAllowed.Megapascals) || Math.Abs(SteelSlsStressAllowed.Megapascals) <= SteelMinimumStress.Megapascals;

	/// <summary>
	/// Returns Concrete only when concrete alone is reached; if both or neither are reached, it
	/// returns Steel.
	/// </summary>
	public EnumMaterial ConsumedMaterial() {
		var consumedMaterial = EnumMaterial.Steel;

		if(!IsSteelStressExceded && IsConcreteStressExceded) {
			consumedMaterial = EnumMaterial.Concrete;
		}
		else if(IsSteelStressExceded && !IsConcreteStressExceded) {
			consumedMaterial = EnumMaterial.Steel;
		}

		return consumedMaterial;
	}

	public bool ConcreteStressIsExceeded => ConcreteMaximumStress.Megapascals > ConcreteSlsStressAllowed.Megapascals;

	public bool SteelStressIsExceeded => Math.Abs(SteelMinimumStress.Megapascals) > Math.Abs(SteelSlsStressAllowed.Megapascals);

	public bool ConditionOnConcrete => Math.Abs(ConcreteMaximumStress.Megapascals - ConcreteSlsStressAllowed.Megapascals) < ConstantValues.TolStress.Megapascals;

	public bool ConditionOnSteel => Math.Abs(SteelMinimumStress.Megapascals - SteelSlsStressAllowed.Megapascals) < ConstantValues.TolStress.Megapascals;

	/// <summary>
	/// True when one material is within TolStress of its allowance and the other is not over it, or
	/// when both are within it.
	/// </summary>
	public bool EndInteration {
		get {
			if(ConditionOnConcrete && !SteelStressIsExceeded)
				return true;
			if(!ConcreteStressIsExceeded && ConditionOnSteel)
				return true;
			return ConditionOnConcrete && ConditionOnSteel;
		}
	}
}
}
