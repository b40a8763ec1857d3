using KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralCalculation;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System;
using System.Linq;
using UnitsNet;

namespace KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralReinforcementCalculator
{
    /// <summary>
    /// Shared strain-diagram helpers and the search for the compressed height, used by the
    /// T-section steel calculators.
    /// </summary>
    public abstract class AbstractTSectionSteelSectionCalculator
    {
        /// <summary>
        /// Marker for "no compressed height found" (UnitsNet 5 has no Length.MaxValue), in metres so that Equals matches.
        /// </summary>
        internal static readonly Length NoCompressedHeight = Length.FromMeters(double.MaxValue);

        /// <summary>
        /// Get the strain of the PLS diagram at the target level from the top of the section (targetLevelFromTop is always with positive value).
        /// The +/- conventional sign is set in the method.
        /// </summary>
        internal double GetStrainFromDiagramAtPositionFromTop(Length targetLevelFromTop, Length compressedHeight, double concreteStrainAtTop)
        {
            // The strain varies linearly, starting at concreteStrainAtTop at the top and reaching
            // zero at compressedHeight. For example, with a top strain of 0.0035 and a height of
            // 0.2 m, the strain at 0.1 m is 0.00175.
            var k = -concreteStrainAtTop / compressedHeight.Meters;
            var b = concreteStrainAtTop;
            return k * (targetLevelFromTop.Meters) + b;
        }

        /// <summary>
        /// Get the strain of the PLS diagram at the bottom steel level (distanceSteelBottomFromTopSection is always with positive value).
        /// The +/- conventional sign is set in the method.
        /// </summary>
        internal double GetStrainFromDiagramAtPositionFromBottomSteel(Length distanceSteelBottomFromTopSection, Length compressedHeight, double steelStrainAtBottom)
        {
            // The line reaches zero at compressedHeight. Evaluated at the steel depth it returns
            // k·d + ε, not ε itself.
            var k = -steelStrainAtBottom / ((distanceSteelBottomFromTopSection).Meters - compressedHeight.Meters);
            var b = steelStrainAtBottom;
            return k * (distanceSteelBottomFromTopSection.Meters) + b;
        }

        /// <summary>
        /// Searches for the compressed height at which the concrete alone balances the load about
        /// the steel arm, with no bottom steel. It returns NoCompressedHeight when no height is found
        /// within 100 steps.
        /// </summary>
        internal Length GetCompressedHeightIfThereIsNoBottomSteelSection(IDesignTSectionInput input, Length steelArmLevel, Force torseurBottomSteelLevelAxialLoad, Torque torseurBottomSteelLevelBending, Length xStart, Length xStep, out Force nc, out Torque mc)
        {
            var NsdAndMsdAtBottomSteelLevel = torseurBottomSteelLevelAxialLoad;
            var MsdAndMsdAtBottomSteelLevel = torseurBottomSteelLevelBending;

            var h = Length.Zero;
            if (input.TSection is ITSectionGeometry tSectionGeometry)
            {
                h = tSectionGeometry.H;
            }

            TSectionUlsFlexuralCalculator calculator = new TSectionUlsFlexuralCalculator(input);
            ITSectionUlsFlexuralStatusResults overallConcreteResults;

            Length xValue = xStart;
            nc = Force.Zero;
            mc = Torque.Zero;

            for (int i = 0; i < 100; i++)
            {
                xValue = xValue + xStep;
                overallConcreteResults = calculator.GetConcreteEffortsAtBottomSteelLevel(xValue);
                nc = overallConcreteResults.Nc;
                mc = overallConcreteResults.Mc;

                var Mc = MsdAndMsdAtBottomSteelLevel - mc;
                var Nc = NsdAndMsdAtBottomSteelLevel - nc;

                // If Nc is zero this division has no finite result.
                Length currentBeta = Mc / Nc;

                // On overshoot the search steps back and halves the step, which narrows in on the
                // height where beta equals the arm.
                if (currentBeta > steelArmLevel)
                {
                    xValue = Length.FromMeters(Math.Round(xValue.Meters - xStep.Meters, 3));
                    xStep /= 2;
                    continue;
                }
                else if (Math.Abs(Math.Round(currentBeta.Meters - steelArmLevel.Meters, 3)) < 1E-3)
                    return xValue;
            }

            return NoCompressedHeight;
        }
    }
}
