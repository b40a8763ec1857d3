/*
 * Abstract base that holds a positive and a negative stress for a material.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results;

public abstract class MaterialStress : IMaterialStress
{
    public Pressure NegativeStress { get; set; }

    public Pressure PositiveStress { get; set; }
}
