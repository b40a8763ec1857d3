/*
 * Settable negative and positive allowable Torque values, with a Copy method.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results
{
    public interface IAllowableBendings
    {
        Torque NegativeValue { get; set; }

        Torque PositiveValue { get; set; }


        IAllowableBendings Copy();
    }
}
