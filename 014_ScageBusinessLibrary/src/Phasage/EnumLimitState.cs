/*
 * Limit state selection: SLS and ULS together, either one alone, or none.
 */
using System.ComponentModel.DataAnnotations;

namespace ScageBusinessLibrary.Phasage;

public enum EnumLimitState
{
    Sls_Uls = 0,
    Sls,
    Uls,
    None
}
