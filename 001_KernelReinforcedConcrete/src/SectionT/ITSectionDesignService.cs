/*
 * Contract for T section design: Calculate takes the section input, the flexural sides to
 * calculate and the calculation side, and returns section design results.
 */
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.Shared;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Shared;

namespace KernelReinforcedConcrete.SectionT {
/// <summary>This services implements a T section dimensioning</summary>
public interface ITSectionDesignService {
	ISectionDesignResults Calculate(IDesignTSectionInput input, FlexuralCalculationSidesToBeCalculated sidesToBeCalculated, EnumCalculationSide calculationSide);
}
}
