/*
 * Wraps one Length and is the element type of DiameterItems.
 */
using UnitsNet;

namespace ScageBusinessLibrary.PreliminaryDesign
{
    public interface IDiameter
    {
        Length Value { get; set; }
    }
}
