/*
 * Plain holder tying one positioned bar to its stress status, stress value and coating length; it
 * does no computation.
 */
using KernelReinforcedConcrete.Shared;
using ScageBusinessLibrary.CircularCage;
using UnitsNet;

namespace KernelReinforcedConcrete.SlsCrack;

public class BarStressStatus
{
    public IPositionedBarType PositionedBar { get; set; }
    public EnumStressStatus StressStatus { get; set; }
    public Pressure Stress { get; set; }
    public Length Coating { get; set; }
}
