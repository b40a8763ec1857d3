/*
 * Contract that returns the serviceability equilibrium of a rectangular section under compound
 * bending.
 */
using ScageBusinessLibrary.Results.Checks;

namespace KernelReinforcedConcrete.Rectangular.SlsRectangularFlexural {
public interface IRectangularCompoundBendingSlsEquilibriumService {
	ICompoundBendingSlsEquilibriumResults GetSlsEquilibrium();
}
}
