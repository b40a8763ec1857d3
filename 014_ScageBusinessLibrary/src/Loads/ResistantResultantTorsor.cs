/*
 * Holds a force N and a torque M, with no logic of its own.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Loads
{
    public class ResistantResultantTorsor : IResistantResultantTorsor
    {
        public Force N
        {
            get;
            set;
        }

        public Torque M
        {
            get;
            set;
        }
    }
}
