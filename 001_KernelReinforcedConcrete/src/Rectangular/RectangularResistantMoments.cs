/*
 * Holds an allowable bending moment result, exposed read-only through
 * IRectangularResistantMoments.
 */
using ScageBusinessLibrary.Results;
using KernelReinforcedConcrete.Rectangular.SlsRectangularFlexural;

namespace KernelReinforcedConcrete.Rectangular
{
  public class RectangularResistantMoments : IRectangularResistantMoments
  {

    public IResistantBending AllowableBendingMomentsResults { get; }
  }
}
