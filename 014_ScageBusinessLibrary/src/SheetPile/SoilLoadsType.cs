/*
 * Classifies soil loads as transient or permanent, with display descriptions.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile
{
    public enum SoilLoadsType
    {
        [Description("Transient")]
        Transient,
        [Description("Permanent")]
        Permanent
    }

}
