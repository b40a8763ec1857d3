/*
 * Factors approach choice; Descriptions give the shown labels 1.1, 1.2, 2* and 3, then Custom.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile;
public enum ProsheetFactorsApproachType
{
    [Description("1.1")]
    Factors_1_1,
    [Description("1.2")]
    Factors_1_2,
    [Description("2*")]
    Factors_2,
    [Description("3")]
    Factors_3,
    [Description("Custom")]
    Custom
}
