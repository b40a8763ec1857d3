/*
 * Series filter for the section catalog, with All first at zero; Description strings hold the
 * display labels, using hyphens and slashes where member names use underscores, as in AZ_770_700
 * for AZ-770/700.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile;
public enum DataBaseSerieType
{
    [Description("All")]
    All,
    [Description("AZ-800")]
    AZ_800,
    [Description("AZ-750")]
    AZ_750,
    [Description("AZ-770/700")]
    AZ_770_700,
    [Description("AZ")]
    AZ,
    [Description("AU")]
    AU,
    [Description("PU")]
    PU,
    [Description("GU")]
    GU,
    [Description("CAZ")]
    CAZ,
    [Description("CAU")]
    CAU,
    [Description("CU")]
    CU,
    [Description("CGU")]
    CGU,
    [Description("PAL")]
    PAL,
    [Description("PAU")]
    PAU,
    [Description("PAZ")]
    PAZ,
    [Description("Old")]
    Old,
    [Description("HZM/AZ")]
    HZM_AZ
}
