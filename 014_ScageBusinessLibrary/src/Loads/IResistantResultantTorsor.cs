/*
 * A resisting resultant made of one force and one torque.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Loads;

public interface IResistantResultantTorsor
{
    Force N { get; set; }
    Torque M { get; set; }
}
