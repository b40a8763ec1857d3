/*
 * Serviceability crack quantities for one side of a section, exposed as read-only properties.
 * CalculateAceff returns an area, and CalculateCrackOpening returns nothing.
 */
using UnitsNet;

namespace KernelReinforcedConcrete.SlsCrack {
public interface ISlsCrackSideService {
	Area Aceff { get; }

	Area AsTraction { get; }
	Length C { get; }
	double EpsilonSmMinusEpsilonCm { get; }

	Length Hceff { get; }
	Pressure Fcteff { get; }

	double K1 { get; }

	double K2 { get; }

	double K3 { get; }

	double K4 { get; }

	double Kt { get; }

	double RhoPeff { get; }

	Length SrMax { get; }

	Length Wk { get; }

	Area CalculateAceff();

	void CalculateCrackOpening();
}
}
