/*
 * Marks a load as favorable or unfavorable, with display descriptions.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile
{
    public enum LoadsNature
    {
        [Description("Favorable")]
        Favorable,
        [Description("Unfavorable")]
        Unfavorable
    }

}
