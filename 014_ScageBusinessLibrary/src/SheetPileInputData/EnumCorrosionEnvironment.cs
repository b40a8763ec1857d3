/*
 * Thirteen corrosion environments grouped by prefix into two atmospheric, seven soil and four
 * water cases; values are implicit, so inserting a member shifts every later integer.
 */
namespace ScageBusinessLibrary.SheetPileInputData
{
    public enum EnumCorrosionEnvironment
    {
        AtmNormalAtmospheres,
        AtmLocationsCloseToTheSea,
        SoilUndisturbedNaturalSoils,
        SoilPollutedNaturalSoilsAndIndustrialGrounds,
        SoilAggressiveNaturalSoils,
        SoilNonCompactedAndNonAggressiveFills,
        SoilNonCompactedAndAggressiveFills,
        SoilCompactedAndNonAggressiveFills,
        SoilCompactedAndAggressiveFills,
        WaterCommonFreshWater,
        WaterVeryPollutedFreshWater,
        WaterSeaWaterHighAttack,
        WaterSeaWaterPermanentImmersion
    }
}
