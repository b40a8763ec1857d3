/*
 * Variant of ActionHydraulique that only changes the type tag to ActionHydraulique3D; the base
 * constructor runs first, so this tag is the one the object keeps.
 */
using System.Collections.Generic;
using QuaviFen.ConvertibleData;
using QuaviFen.Actions;

namespace QuaviFen.Actions.Actions3D
{
    /// <summary>
    /// Action hydraulique (3D)
    /// </summary>
    public class ActionHydraulique3D : ActionHydraulique
    {
        public ActionHydraulique3D()
        {
            TypeAction = EnumActions.ActionHydraulique3D;
        }

        public ActionHydraulique3D(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }
    }
}
