using System;

namespace QuaviFen.Snapshots
{
    /// <summary>
    /// Only applies to enum fields, where it links a sub-result to one EnumResults3D entry.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    /// <summary>
    /// Specifie le parent d'un résultat parmi les EnumResults3D
    /// </summary>
    public class ResultParentAttribute : Attribute
    {
        public EnumResults3D Parent { get; set; }
    }
}
