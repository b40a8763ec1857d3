/*
 * Stores the positive and negative resisting bending moments as torques.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results;

public class ResistantBending : IResistantBending
{
    public Torque Positive { get; set; }

    public Torque Negative { get; set; }
}
