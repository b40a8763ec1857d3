/*
 * ActionLierne subclass that reuses every override; its constructor runs after ActionLierne's and
 * replaces the Lierne tag with Lierne3D.
 */
using System.Collections.Generic;
using QuaviFen.ConvertibleData;
using QuaviFen.Actions;

namespace QuaviFen.Actions.Actions3D
{
    /// <summary>
    /// Lierne (3D)
    /// </summary>
    public class ActionLierne3D : ActionLierne
    {
        public ActionLierne3D()
        {
            TypeAction = EnumActions.Lierne3D;
        }

        public ActionLierne3D(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }
    }
}
