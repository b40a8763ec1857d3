/*
 * Exposes the allowable bending moment results of a rectangular section.
 */
using ScageBusinessLibrary.Results;

namespace KernelReinforcedConcrete.Rectangular.SlsRectangularFlexural {
public interface IRectangularResistantMoments {
	IResistantBending AllowableBendingMomentsResults { get; }
}
}
