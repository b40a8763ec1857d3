using KernelReinforcedConcrete.Circular.Shared;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Wall;

namespace KernelReinforcedConcrete.Circular.UlsFlexural;

/// <summary>
/// Input of the ULS flexural analysis of a circular section.
/// </summary>
public class CircularUlsFlexuralInput {
	public CircularSection CircularSection {
		get;
		set;
	}

	public IConcreteDesign ConcreteDesign {
		get;
		set;
	}

	public ISteelDesign SteelDesign {
		get;
		set;
	}

	public ICircularSteelReinforcementDescription SteelReinforcement {
		get;
		set;
	}

	/// <summary>
	/// Gives the bending direction and the axial force at which the neutral axis is sought.
	/// </summary>
	public AppliedTorsor UlsResultantTorsor {
		get;
		set;
	}

	public EnumUlsSituation UlsSituation {
		get;
		set;
	}

	/// <summary>
	/// Also computes the strain diagrams of bending in the opposite direction.
	/// </summary>
	public bool IncludeInversedDiagrams {
		get;
		set;
	}
}
