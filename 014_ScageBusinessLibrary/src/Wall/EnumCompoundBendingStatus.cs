/*
 * Section states from combined bending design, covering compression, tension and shear-driven
 * cases. Values are implicit, so each member's integer follows its position: ReinforcementNoNeeded
 * is zero and the default, and inserting or reordering members shifts every later value. Several
 * names are near spellings of one another, such as FullyCompressed, FullCompression and
 * SectionFullyCompressed, or Undefined and Indefined, yet each is a separate value, so comparisons
 * must use the exact member.
 */
namespace ScageBusinessLibrary.Wall
{
    public enum EnumCompoundBendingStatus
    {
        ReinforcementNoNeeded,
        PartiallyCompressedOnTop,
        PartiallyCompressedOnBottom,
        FullyCompressedOnTop,
        FullyCompressedOnBottom,
        FullyOnTension,
        SimpleTension,
        SimpleCompressed,
        /// <summary>
        /// None, at eight, and Undefined are separate values; neither is the default.
        /// </summary>
        None,
        ReverseBending,
        // Statuses the kernel parts (001, 008) set and dispatch on, each a value of its own.
        Tensile,
        Nul,
        MBtmCompressedTopWithSmallLoad,
        FullyCompressed,
        FullCompression,
        Unexplored,
        CompressionUnderRareCharacteristic,
        UncompressedUncracked,
        PcOnTop,
        PcOnBottom,
        PartialyCompressedRectangularSection,
        PartiallyCompressedBottomFibersAreStretched,
        NullSection,
        FullyOnTraction_ULS_ComboAccident,
        FullyOnTraction_SLS,
        EntirelyCompressedOnTop,
        EntirelyCompressedOnBottom,
        CompressedUncracked,
        CompressedNoBottomSteel,
        CompressedCracked,
        UntractionedDueToShear,
        Undefined,
        UncompressedDueToShear,
        UncompressedAndUntractionedDueToShear,
        SectionFullyCompressed,
        PartiallyCompressedTopFibersAreStretched,
        MinusBtmAndTopSteelLayerAreEnoughConcreteNotNeeded,
        MPlusBtmAndTopSteelLayerAreEnoughConcreteNotNeeded,
        Indefined,
        FullyTractionedSteelTopLargerButGreaterZeroDueToShear,
        FullyTractionedSteelBottomLargerButGreaterZeroDueToShear,
        FullyTraction,
        CompleteCompression,
        BendingTraction_N,
        BendingTraction_Mx,
        BendingTraction_And_Compression_Mx,
        BendingCompression_Mx,
        CompressedDoublyReinforcedSymmetricalFlexure
    }

}
