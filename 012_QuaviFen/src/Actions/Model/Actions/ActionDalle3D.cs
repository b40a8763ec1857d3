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
    }
}
