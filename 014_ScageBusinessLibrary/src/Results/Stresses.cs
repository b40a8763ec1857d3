/*
 * Stores a positive and a negative pressure as a plain stress pair.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results;

public class Stresses : IStresses
{
    public Pressure Positive { get; set; }

    public Pressure Negative { get; set; }
}
