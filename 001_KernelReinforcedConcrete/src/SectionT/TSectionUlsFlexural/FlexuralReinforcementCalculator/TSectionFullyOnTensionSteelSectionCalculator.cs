/*
 * Designs the steel of a T section whose status is fully on tension. The concrete takes nothing,
 * and the tensile axial load is shared between the top and bottom steel by the lever rule about
 * the load point. Both layers work at the ultimate steel strain εud, and the areas are rounded up
 * to 1e-6 m².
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
using UnitsNet;

namespace KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralReinforcementCalculator
{
    public class TSectionFullyOnTensionSteelSectionCalculator : AbstractTSectionSteelSectionCalculator
    {
        public ISectionDesignResultsUlsFlexural GetResults(IDesignTSectionInput input)
        {
            var h = Length.Zero;
            var Ycgd = Length.Zero;
            if (input.TSection is ITSectionGeometry tSectionGeometry)
            {
                h = tSectionGeometry.H;
                // The centroid offset from mid-height shifts both arms measured from the load
                // point; h and the offset stay zero when the section is not an ITSectionGeometry.
                Ycgd = tSectionGeometry.YcgdFromMiddleOfSection;
            }

            var dtop = input.DesignParameters.SteelPositionModule1.Dtop;
            var dbottom = input.DesignParameters.SteelPositionModule1.Dbottom;
            var ea1 = h - dbottom;
            var ea2 = h - dbottom - dtop;

            IConcreteDesign concreteDesign = input.DesignMaterials.ConcreteDesignUls;
            ISteelDesign steelDesign = input.DesignMaterials.SteelDesignUls;

            var torseur = input.DesignParameters.LoadSection.Uls;
            var axialLoad = torseur.N;
            // The centred moment is used directly because the arms below are measured from the
            // load point.
            var bending = torseur.MPos;

            var eccentricity = GetEccentricity(bending, axialLoad);
            // Distances from the load point to the top and bottom steel. For example, h = 0.6 m, e
            // = 0.1 m, offset 0 and dtop = dbottom = 0.05 m give ea2' = 0.15 m and ea1' = 0.35 m.
            var ea2_prime = ((h / 2) - eccentricity) - Ycgd - dtop;
            var ea1_prime = ((h / 2) + eccentricity) + Ycgd - dbottom;

            // Both layers take the same strain, so sigmaAs2 and sigmaAs1 are equal.
            var epsilonAs2 = steelDesign.EpsilonUd;
            var epsilonAs1 = steelDesign.EpsilonUd;

            var sigmaAs2 = steelDesign.Sigma(epsilonAs2);
            var sigmaAs1 = steelDesign.Sigma(epsilonAs1);

            // Continuing the example with N = -1 MN and σ = 435 MPa, the top gets 0.35/0.5 of |N|,
            // so 0.7/435 = 1.6092e-3 m², which rounds up to 1.610e-3 m². The bottom gets 0.3/435,
            // which rounds up to 6.90e-4 m².
            var asTop = GetAsForFullyOnTraction(axialLoad, ea1_prime, ea2_prime, sigmaAs2, EnumSide.Left);
            var asBottom = GetAsForFullyOnTraction(axialLoad, ea1_prime, ea2_prime, sigmaAs2, EnumSide.Right);

            // All concrete strains and the lever arm are zero because no concrete is compressed.
            var ulsResults = new UlsDesignSectionFlexuralResults()
            {
                CompoundBendingStatus = EnumCompoundBendingStatus.FullyOnTension,
                Pivot = EnumPivot.A,
                CompressedConcreteHeightReal = Length.Zero,
                MR = Torque.Zero,
                Zc = Length.Zero,
                As2Needed = true,
                AsTop = asTop,
                AsBottom = asBottom,
                As2Uls = asTop,
                As1Uls = asBottom,
                EpsilonTop = 0,
                EpsilonConcreteMax = 0,
                EpsilonS2 = epsilonAs2,
                EpsilonS1 = epsilonAs1,
                EpsilonBottom = epsilonAs1,
                EpsilonConcreteMin = 0,
                SigmaAs2 = sigmaAs2,
                SigmaAs1 = sigmaAs1
            };

            return ulsResults;
        }

        /// <summary>
        /// Lever rule: each layer carries |N| times the other layer's distance to the load point,
        /// divided by the sum of both distances. The left side (the top steel) therefore uses ea1.
        /// </summary>
        private Area GetAsForFullyOnTraction(Force axialLoad, Length ea1, Length ea2, Pressure sigma, EnumSide steelSide)
        {
            Length ser = steelSide == EnumSide.Right
                ? ea2
                : ea1;
            // The result is rounded up to 1e-6 m², N taken without its sign (a tension is negative).
            // For example, 1.2345e-4 m² becomes 1.24e-4 m².
            return Area.FromSquareMeters(Math.Abs(Math.Ceiling(Math.Abs(axialLoad.Meganewtons) * ser.Meters / (ea1.Meters + ea2.Meters) / sigma.Megapascals * Math.Pow(10, 6)) / Math.Pow(10, 6)));
        }

        private Length GetEccentricity(Torque bending, Force axialLoad)
        {
            // Zero axial load gives zero eccentricity instead of dividing by zero.
            if (axialLoad.Kilonewtons == 0)
                return Length.Zero;

            return bending / axialLoad;
        }
    }
}
