/*
 * Contract that computes a rectangular section's resistant bending moments from its
 * resistant-moments input.
 */
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results;

namespace KernelReinforcedConcrete.Rectangular.SlsRectangularFlexural {
public interface IRectangularResistantMomentsService {
	IResistantBending GetResistantBendingMoments(IResistantMomentsRectangularSectionInput input);
}
}
