/*
 * Finds top and bottom steel areas for a T section whose status is fully compressed. It first
 * searches for a compressed height with no bottom steel and, if one is found, derives the top
 * steel from the strain diagram pivoting about C. If none is found, it takes the whole section
 * under the uniform strain εc2 and splits the remaining load between the two steel layers by
 * moment balance. The concrete forces, Nc and Mc, come from TSectionUlsFlexuralCalculator at the
 * bottom steel level.
 */
using KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralCalculation;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Shared;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System;
using System.Linq;
using UnitsNet;

namespace KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralReinforcementCalculator
{
    public class TSectionFullyCompressedSteelSectionCalculator : AbstractTSectionSteelSectionCalculator
    {
        /// <summary>
        /// Calculate As2 and As1 for a fully compressed section.
        /// </summary>
        public ISectionDesignResultsUlsFlexural GetResults(IDesignTSectionInput input)
        {
            // h stays zero when the section is not an ITSectionGeometry.
            var h = Length.Zero;
            if (input.TSection is ITSectionGeometry tSectionGeometry)
            {
                h = tSectionGeometry.H;
            }

            var dtop = input.DesignParameters.SteelPositionModule1.Dtop;
            var dbottom = input.DesignParameters.SteelPositionModule1.Dbottom;
            var ea1 = h - dbottom;
            // ea2 is the lever arm between the two steel layers, and it is the arm the height
            // search tries to match.
            var ea2 = h - dbottom - dtop;

            IConcreteDesign concreteDesign = input.DesignMaterials.ConcreteDesignUls;
            ISteelDesign steelDesign = input.DesignMaterials.SteelDesignUls;

            var torseur = input.DesignParameters.LoadSection.Uls;
            var axialLoad = torseur.N;
            // The moment is moved to the bottom steel level using the centroid's distance from the
            // bottom, not h/2.
            var bending = torseur.MPos + (torseur.N * (input.DistanceBetweenCgdAndBottomLevel - dbottom));

            // Suppose that As1 = 0 and return xValue; if no xValue is found, the calculation assumption is wrong, and we will need to calculate As1.
            var xValue = GetCompressedHeightIfThereIsNoBottomSteelSection(input, ea2, axialLoad, bending, h, h, out var nc, out var mc);

            double epsilonU;
            double epsilonL;
            double epsilonS1;
            Pressure sigmaAs1;
            Area As2;
            double epsilonS2;

            // As1 stays zero on the first branch, where the search found a height that needs no
            // bottom steel.
            Area As1 = Area.Zero;
            // Equals with the marker, which is in metres, detects a failed search, because the
            // marker's unit matches.
            if (!Equals(xValue, NoCompressedHeight)) // Calcul is fully compressed with As1 = 0.
            {
                // Linear diagram through pivot C at 3h/7 below the top, where the strain is εc2.
                // For example, h = 0.7 m, x = 1.0 m and εc2 = 0.002 give εU = 0.002 × 1.0 / 0.7 ≈
                // 0.00286 and εL = 0.002 × 0.3 / 0.7 ≈ 0.00086.
                epsilonU = (xValue * concreteDesign.EpsilonC2) / (xValue - (3 * h / 7));
                epsilonL = ((xValue - h) * concreteDesign.EpsilonC2) / (xValue - (3 * h / 7));
                
                // The strain at the top steel is read from the same line, which falls from εU at
                // the top to zero at depth x.
                epsilonS2 = GetStrainFromDiagramAtPositionFromTop(dtop, xValue, epsilonU);

                var sigmaAs2 = steelDesign.Sigma(Math.Abs(epsilonS2));

                // The top steel carries the part of N that the concrete does not take. MN divided
                // by MPa gives m². For example, (3 − 2.5) / 400 = 1.25e-3 m².
                As2 = Area.FromSquareMeters((axialLoad.Meganewtons - nc.Meganewtons) / sigmaAs2.Megapascals);
                epsilonS1 = 0;
                sigmaAs1 = Pressure.Zero;
            }
            else // Calcul is fully compressed, As1 is calculated.
            {
                TSectionUlsFlexuralCalculator calculator = new TSectionUlsFlexuralCalculator(input);
                // A compressed height of 1000h stands for the whole section being compressed.
                var overallConcreteResults = calculator.GetConcreteEffortsAtBottomSteelLevel(1000 * h);
                nc = overallConcreteResults.Nc;
                mc = overallConcreteResults.Mc;

                epsilonU = epsilonL = concreteDesign.EpsilonC2;
                
                // The steel force needed for the moment left over after the concrete's share,
                // divided by the arm between the two steel layers.
                var As1force = (bending - mc) / (h - dbottom - dtop);

                // Negative forces are clamped to zero, so a layer that is not needed gets no area.
                As1force = As1force.Meganewtons < 0 ? Force.Zero : As1force;
                var As2Force = axialLoad - nc - As1force;
                As2Force = As2Force.Meganewtons < 0 ? Force.Zero : As2Force;

                // A layer gets strain εc2 only when its force is non-zero. Otherwise its strain is
                // zero, which gives zero stress and then zero area below.
                epsilonS2 = As1force.Meganewtons != 0
                    ? concreteDesign.EpsilonC2
                    : 0;

                epsilonS1 = As2Force.Meganewtons != 0
                    ? concreteDesign.EpsilonC2
                    : 0;

                var sigmaAs2_temporary = steelDesign.Sigma(Math.Abs(epsilonS2));
                sigmaAs1 = steelDesign.Sigma(Math.Abs(epsilonS1));

                // The zero-stress guard avoids dividing by zero for a layer with no force.
                As2 = sigmaAs2_temporary.Megapascals != 0
                    ? Area.FromSquareMeters(As1force.Meganewtons / sigmaAs2_temporary.Megapascals)
                    : Area.Zero;

                As1 = sigmaAs1.Megapascals != 0
                    ? Area.FromSquareMeters(As2Force.Meganewtons / sigmaAs1.Megapascals)
                    : Area.Zero;
            }

            var Zc = mc / nc;

            var ulsResults = new UlsDesignSectionFlexuralResults()
            {
                CompoundBendingStatus = EnumCompoundBendingStatus.CompressedNoBottomSteel,
                Pivot = EnumPivot.C,
                CompressedConcreteHeightReal = Length.FromMeters(Math.Min(h.Meters, xValue.Meters)),
                Zc = Zc,
                As2Needed = true,
                AsTop = As2,
                AsBottom = As1,
                As2Uls = As2,
                As1Uls = As1,
                EpsilonTop = epsilonU,
                EpsilonConcreteMax = epsilonU,
                EpsilonS2 = epsilonS2,
                EpsilonS1 = -epsilonS1,
                EpsilonBottom = -epsilonS1,
                EpsilonConcreteMin = epsilonL,
                SigmaAs2 = Pressure.Zero,
                SigmaAs1 = sigmaAs1
            };

            return ulsResults;
        }
    }
}
