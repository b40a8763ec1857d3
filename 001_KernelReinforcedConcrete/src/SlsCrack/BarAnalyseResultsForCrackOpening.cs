/*
 * Holds per-bar stress states, an equivalent diameter, the most tensioned bar's index and total
 * tensioned steel area, with no computation.
 */
using ScageBusinessLibrary.CircularCage;
using UnitsNet;

namespace KernelReinforcedConcrete.SlsCrack;

public class BarAnalyseResultsForCrackOpening
{
    public List<BarStressStatus> BarStressStatus { get; set; }
    public Length EquivalentDiameter { get; set; }
    public int MostTensionedBarIndex { get; set; }
    public Area TotalSteelTensionArea { get; internal set; }
}
