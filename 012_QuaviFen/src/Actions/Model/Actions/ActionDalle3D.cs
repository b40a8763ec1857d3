/*
 * Defines the 3D slab action: an ActionDalle tagged Dalle3D, optionally attached to a phase, whose
 * TravailTraction property reads and writes the inherited TravailEnTraction flag.
 */
using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Dalle (3D)
    /// </summary>
    public class ActionDalle3D : ActionDalle
    {
        public ActionDalle3D()
        {
            TypeAction = EnumActions.Dalle3D;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so TypeAction is already Dalle3D when the
        /// parent phase is set.
        /// </summary>
        public ActionDalle3D(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }

        /// <summary>
        /// La dalle travaille en traction
        /// </summary>
        public bool TravailTraction { get { return TravailEnTraction; } set { TravailEnTraction = value; } }
    }
}
