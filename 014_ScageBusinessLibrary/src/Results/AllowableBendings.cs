/*
 * Holds the positive and negative allowable bending moments as torques; Copy returns an
 * independent instance with both values.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results;

public class AllowableBendings : IAllowableBendings
{
    public Torque PositiveValue { get; set; }

    public Torque NegativeValue { get; set; }

    public IAllowableBendings Copy()
    {
        return new AllowableBendings()
        {
            NegativeValue = NegativeValue,
            PositiveValue = PositiveValue
        };
    }
}
