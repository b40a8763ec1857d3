/*
 * Plain holder pairing one positioned bar with its distance to the neutral axis and its stress
 * status; it does no computation.
 */
using ScageBusinessLibrary.CircularCage;
using UnitsNet;

namespace KernelReinforcedConcrete.Shared
{
    public class ReinforcementFlexuralStatus
    {
        public IPositionedBarType PositionedBarType { get; set; }
        public Length DistanceToNeutralAxis { get; set; }
        public EnumStressStatus TensionalStatus { get; set; }
    }
}
