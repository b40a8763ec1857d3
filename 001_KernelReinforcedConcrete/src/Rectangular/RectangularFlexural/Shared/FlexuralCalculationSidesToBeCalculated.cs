/*
 * Holds two flags saying whether the positive-moment side and the negative-moment side of a
 * flexural section are to be calculated.
 */
namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.Shared;
public class FlexuralCalculationSidesToBeCalculated
{
    public FlexuralCalculationSidesToBeCalculated(bool positiveSideHasToBeCalculated,
        bool negativeSideHasToBeCalculated)
    {
        Positive = positiveSideHasToBeCalculated;
        Negative = negativeSideHasToBeCalculated;
    }

    public bool Positive { get; set; }
    public bool Negative { get; set; }
}
