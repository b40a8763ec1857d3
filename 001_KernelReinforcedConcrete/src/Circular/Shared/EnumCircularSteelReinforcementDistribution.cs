/*
 * Whether circular reinforcement is given as separate bars or as a continuous ring.
 */
using UnitsNet;

namespace KernelReinforcedConcrete.Circular.Shared {
public enum EnumCircularSteelReinforcementDistribution {
	Discrete,
	Continuous
}
}
