/*
 * Front or back side, each with a matching display Description.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile
{
    public enum SideType
    {
        [Description("Front")]
        Front,
        [Description("Back")]
        Back
    }
}
