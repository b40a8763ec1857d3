/*
 * Contract that designs a rectangular section from its input and returns section results.
 */
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results.Design;

namespace KernelReinforcedConcrete.Rectangular {
public interface IRectangularDesignService {
	ISectionResults Calculate(IDesignRectangularSectionInput input);
}
}
