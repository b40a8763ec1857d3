/*
 * Contract that returns serviceability flexural check results for a rectangular section.
 */
using ScageBusinessLibrary.Results.Checks;

namespace KernelReinforcedConcrete.Rectangular.SlsRectangularFlexural {
public interface IRectangularCheckServiceSls {
	ISectionCheckResultsSlsFlexural GetSlsCheckResults();
}
}
