/*
 * Partial factors from regulation or specific values; Regulatory is zero.
 */
namespace ScageBusinessLibrary.SheetPileInputData
{
    public enum EnumPartialFactorsMode
    {
        Regulatory,
        Specific
    }
}
