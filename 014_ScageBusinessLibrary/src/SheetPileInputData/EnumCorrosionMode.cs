/*
 * Corrosion expressed as a ratio or as complete loss of thickness.
 */
namespace ScageBusinessLibrary.SheetPileInputData
{
    public enum EnumCorrosionMode
    {
        CorrosionRatio,
        CompleteLossOfThickness
    }
}
