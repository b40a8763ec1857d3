/*
 * Settable negative and positive resistant bending values, as Torque.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results
{
    public interface IResistantBending
    {
        Torque Negative { get; set; }

        Torque Positive { get; set; }
    }
}
