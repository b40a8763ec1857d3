/*
 * Pairs a stress with the level at which it acts.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results;

public class StressPoint
{
    public Length Level { get; set; }

    public Pressure Stress { get; set; }
}
