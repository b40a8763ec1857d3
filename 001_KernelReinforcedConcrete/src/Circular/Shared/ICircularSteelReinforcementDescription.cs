/*
 * Shared view of a circular section's reinforcement. It holds either positioned bars with usable
 * fractions, or a continuous ring with its ratio, position and linear density, plus the total
 * steel area.
 */
using ScageBusinessLibrary.CircularCage;
using UnitsNet;

namespace KernelReinforcedConcrete.Circular.Shared;

public interface ICircularSteelReinforcementDescription {
	List<IPositionedBarType> PositionedBars {
		get;
		set;
	}
	List<double> AvailableSectionRatio {
		get;
		set;
	}
	double ContinuousSteelRatio {
		get;
		set;
	}
	Length ContinuousSteelPositionFromSectionEdge {
		get;
	}

	EnumCircularSteelReinforcementDistribution SteelReinforcementDistribution {
		get;
		set;
	}
	Area ContinuousSteelLinearDensity {
		get;
	}

	Area SteelTotalArea {
		get;
		set;
	}

	Length ContinuousSteelPositionFromCenter {
		get;
	}
}
