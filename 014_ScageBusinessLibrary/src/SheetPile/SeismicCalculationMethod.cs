/*
 * Seismic method; Descriptions give display names, restoring the hyphen in Mononobe-Okabe.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile;

public enum SeismicCalculationMethod
{
    [Description("Mononobe-Okabe")]
    Mononobe_Okabe,
    [Description("Lancellota")]
    Lancellota
}
