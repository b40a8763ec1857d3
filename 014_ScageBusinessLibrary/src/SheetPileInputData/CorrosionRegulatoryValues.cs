/*
 * Gives the loss of steel thickness for a corrosion environment over a service life. Two pairs of
 * tables hold losses in millimetres at fixed life steps, one pair for EurocodeUk and one for every
 * other standard. GetLossOfThickness picks the pair, finds the two steps around the requested life
 * and interpolates linearly, clamping below the first step and above the last.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.Options;
using UnitsNet;

namespace ScageBusinessLibrary.SheetPileInputData
{
    public static class CorrosionRegulatoryValues
    {
        /// <summary>
        /// Life steps that index each LossesFrance row; every row needs exactly one loss per step,
        /// six here.
        /// </summary>
        static readonly int[] ServiceLivesFrance = new[] { 0, 5, 25, 50, 75, 100 };

        /// <summary>
        /// Adds a 125 step, so every LossesUk row carries seven values.
        /// </summary>
        static readonly int[] ServiceLivesUk = new[] { 0, 5, 25, 50, 75, 100, 125 };

        /// <summary>
        /// Values are millimetres, start at 0 and never decrease along a row.
        /// </summary>
        static readonly IReadOnlyDictionary<EnumCorrosionEnvironment, double[]> LossesFrance =
            new Dictionary<EnumCorrosionEnvironment, double[]>
            {
                [EnumCorrosionEnvironment.AtmNormalAtmospheres] = new[] { 0.0, 0.05, 0.25, 0.50, 0.75, 1.00 },
                [EnumCorrosionEnvironment.AtmLocationsCloseToTheSea] = new[] { 0.0, 0.10, 0.50, 1.00, 1.50, 2.00 },
                [EnumCorrosionEnvironment.SoilUndisturbedNaturalSoils] = new[] { 0.0, 0.00, 0.30, 0.60, 0.90, 1.20 },
                [EnumCorrosionEnvironment.SoilPollutedNaturalSoilsAndIndustrialGrounds] = new[] { 0.0, 0.15, 0.75, 1.50, 2.25, 3.00 },
                [EnumCorrosionEnvironment.SoilAggressiveNaturalSoils] = new[] { 0.0, 0.20, 1.00, 1.75, 2.50, 3.25 },
                [EnumCorrosionEnvironment.SoilNonCompactedAndNonAggressiveFills] = new[] { 0.0, 0.18, 0.70, 1.20, 1.70, 2.20 },
                [EnumCorrosionEnvironment.SoilNonCompactedAndAggressiveFills] = new[] { 0.0, 0.50, 2.00, 3.25, 4.50, 5.75 },
                [EnumCorrosionEnvironment.SoilCompactedAndNonAggressiveFills] = new[] { 0.0, 0.09, 0.35, 0.60, 0.85, 1.10 },
                [EnumCorrosionEnvironment.SoilCompactedAndAggressiveFills] = new[] { 0.0, 0.25, 1.00, 1.63, 2.25, 2.88 },
                [EnumCorrosionEnvironment.WaterCommonFreshWater] = new[] { 0.0, 0.15, 0.55, 0.90, 1.15, 1.40 },
                [EnumCorrosionEnvironment.WaterVeryPollutedFreshWater] = new[] { 0.0, 0.30, 1.30, 2.30, 3.30, 4.30 },
                [EnumCorrosionEnvironment.WaterSeaWaterHighAttack] = new[] { 0.0, 0.55, 1.90, 3.75, 5.60, 7.50 },
                [EnumCorrosionEnvironment.WaterSeaWaterPermanentImmersion] = new[] { 0.0, 0.25, 0.90, 1.75, 2.60, 3.50 },
            };

        /// <summary>
        /// Same environments as LossesFrance; the first six values of each row equal the France
        /// row, and the seventh belongs to the 125 step.
        /// </summary>
        static readonly IReadOnlyDictionary<EnumCorrosionEnvironment, double[]> LossesUk =
            new Dictionary<EnumCorrosionEnvironment, double[]>
            {
                [EnumCorrosionEnvironment.AtmNormalAtmospheres] = new[] { 0.0, 0.05, 0.25, 0.50, 0.75, 1.00, 1.25 },
                [EnumCorrosionEnvironment.AtmLocationsCloseToTheSea] = new[] { 0.0, 0.10, 0.50, 1.00, 1.50, 2.00, 2.50 },
                [EnumCorrosionEnvironment.SoilUndisturbedNaturalSoils] = new[] { 0.0, 0.00, 0.30, 0.60, 0.90, 1.20, 1.50 },
                [EnumCorrosionEnvironment.SoilPollutedNaturalSoilsAndIndustrialGrounds] = new[] { 0.0, 0.15, 0.75, 1.50, 2.25, 3.00, 3.75 },
                [EnumCorrosionEnvironment.SoilAggressiveNaturalSoils] = new[] { 0.0, 0.20, 1.00, 1.75, 2.50, 3.25, 4.00 },
                [EnumCorrosionEnvironment.SoilNonCompactedAndNonAggressiveFills] = new[] { 0.0, 0.18, 0.70, 1.20, 1.70, 2.20, 2.70 },
                [EnumCorrosionEnvironment.SoilNonCompactedAndAggressiveFills] = new[] { 0.0, 0.50, 2.00, 3.25, 4.50, 5.75, 7.00 },
                [EnumCorrosionEnvironment.SoilCompactedAndNonAggressiveFills] = new[] { 0.0, 0.09, 0.35, 0.60, 0.85, 1.10, 1.35 },
                [EnumCorrosionEnvironment.SoilCompactedAndAggressiveFills] = new[] { 0.0, 0.25, 1.00, 1.63, 2.25, 2.88, 3.50 },
                [EnumCorrosionEnvironment.WaterCommonFreshWater] = new[] { 0.0, 0.15, 0.55, 0.90, 1.15, 1.40, 1.65 },
                [EnumCorrosionEnvironment.WaterVeryPollutedFreshWater] = new[] { 0.0, 0.30, 1.30, 2.30, 3.30, 4.30, 5.30 },
                [EnumCorrosionEnvironment.WaterSeaWaterHighAttack] = new[] { 0.0, 0.55, 1.90, 3.75, 5.60, 7.50, 9.40 },
                [EnumCorrosionEnvironment.WaterSeaWaterPermanentImmersion] = new[] { 0.0, 0.25, 0.90, 1.75, 2.60, 3.50, 4.40 },
            };

        public static Length GetLossOfThickness(EnumCorrosionEnvironment environment, EnumStandard standard, double years)
        {
            // Steps and losses are chosen by the same test, so their lengths always match; any
            // standard other than EurocodeUk uses the France tables.
            var lifeSteps = standard == EnumStandard.EurocodeUk ? ServiceLivesUk : ServiceLivesFrance;
            var lossTable = standard == EnumStandard.EurocodeUk ? LossesUk : LossesFrance;

            // A NaN life or an environment missing from the table gives a zero length (UnitsNet 5 takes no NaN), not an
            // exception.
            if (double.IsNaN(years) || !lossTable.TryGetValue(environment, out var loss))
                return Length.Zero;

            // A life of 0 or less returns the first loss, which is 0 in every row.
            if (years <= lifeSteps[0])
                return Length.FromMillimeters(loss[0]);

            var last = lifeSteps.Length - 1;
            // Lives past the last step are clamped: 150 years gives the 100-year loss from the
            // France tables and the 125-year loss from the UK tables.
            if (years >= lifeSteps[last])
                return Length.FromMillimeters(loss[last]);

            // Years now lies strictly inside the step range, so the first step at or above it
            // closes the interval.
            for (var i = 1; i <= last; i++)
            {
                if (years <= lifeSteps[i])
                {
                    // Example: normal atmosphere, France tables, 40 years lies between 25 and 50,
                    // so t = 15 / 25 = 0.6 and loss = 0.25 + 0.6 * 0.25 = 0.40 mm.
                    var t = (years - lifeSteps[i - 1]) / (lifeSteps[i] - lifeSteps[i - 1]);
                    return Length.FromMillimeters(loss[i - 1] + t * (loss[i] - loss[i - 1]));
                }
            }

            // Not reached for a non-NaN life, since the clamps above leave a bracket for the loop
            // to find.
            return Length.FromMillimeters(loss[last]);
        }
    }
}
