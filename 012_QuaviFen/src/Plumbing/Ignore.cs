using System;

namespace QuaviFen
{
    /// <summary>
    /// Marque un membre exclu de la sérialisation MessagePack
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class IgnoreAttribute : MessagePack.IgnoreMemberAttribute
    {
    }
}
