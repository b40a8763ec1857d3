/*
 * 3D variant of the soil-layer redefinition: the implicit base constructor runs first and sets the
 * 2D type and a new Soil, then this constructor overwrites the action type with the 3D value.
 */
using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Redéfinition des couches de sol (3D)
    /// </summary>
    public class ActionRedefinitionCouchesSols3D : ActionRedefinitionCouchesSols
    {
        public ActionRedefinitionCouchesSols3D()
        {
            TypeAction = EnumActions.RedefinitionCouchesSols3D;
        }

        public ActionRedefinitionCouchesSols3D(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }
    }
}
