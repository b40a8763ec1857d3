/*
 * Result cases: standard, two wave states and four seismic directions; Descriptions are short
 * labels such as Std or Seism left up.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile
{
    public enum ProsheetResultCase
    {
        [Description("Std")]
        Standard,
        [Description("WCrest")]
        WaveCrest,
        [Description("WThrough")]
        WaveThrough,
        [Description("Seism right up")]
        SeismicRightUp,
        [Description("Seism right down")]
        SeismicRightDown,
        [Description("Seism left up")]
        SeismicLeftUp,
        [Description("Seism left down")]
        SeismicLeftDown
    }

}
