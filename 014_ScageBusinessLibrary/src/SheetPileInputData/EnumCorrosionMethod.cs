/*
 * Corrosion from regulation or given specifically; Regulatory is the default.
 */
namespace ScageBusinessLibrary.SheetPileInputData
{
    public enum EnumCorrosionMethod
    {
        Regulatory,
        Specific
    }
}
