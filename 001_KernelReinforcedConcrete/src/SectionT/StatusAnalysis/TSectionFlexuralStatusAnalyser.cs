/*
 * Classifies the ULS loading of a T section into one compound-bending status, used to pick the
 * reinforcement calculator. GetFlexuralStatus reads the height and ULS load, moves the moment to
 * the bottom steel level and fetches the boundary lines from TSectionUlsFlexuralCalculator.
 * FindFlexuralStatus then tests the cases in a fixed order and returns the first match: zero load,
 * fully on tension, then the point (M, N) against lines D, E and F. Only the ULS positive status
 * is filled; the other three stay Nul.
 */
using KernelReinforcedConcrete.Rectangular.RectangularFlexural;
using KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralCalculation;
using KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralReinforcementCalculator;
using KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralStatusAnalysis;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Wall;
using System;
using UnitsNet;

namespace KernelReinforcedConcrete.SectionT.StatusAnalysis
{
    public class TSectionFlexuralStatusAnalyser
    {
        public ITSectionFlexuralStatus GetFlexuralStatus(IDesignTSectionInput input)
        {
            TSectionFlexuralStatus status = new();

            // If the section is not an ITSectionGeometry, h stays zero, and every later lever arm
            // is measured as if the section had no height.
            Length h = Length.Zero;
            if (input.TSection is ITSectionGeometry tSectionGeometry)
            {
                h = tSectionGeometry.H;
            }

            Force axialLoadCentered = input.DesignParameters.LoadSection.Uls.N;
            Torque bendingCentered = input.DesignParameters.LoadSection.Uls.MPos;

            var axialLoad = axialLoadCentered;
            var axialLoadAtBottomSteelLevel = axialLoadCentered;
            // The centred moment is carried to the bottom steel by adding N times the arm (h/2 -
            // Dbottom). For example, N = 1 MN, M = 0.2 MNm, h = 0.6 m and Dbottom = 0.05 m give
            // 0.2 + 1 × 0.25 = 0.45 MNm.
            var bendingMomentAtBottomSteelLevel = bendingCentered + axialLoad * ((h / 2) - input.DesignParameters.SteelPositionModule1.Dbottom);

            TSectionUlsFlexuralCalculator calculator = new TSectionUlsFlexuralCalculator(input);
            ITSectionBoundaryPointsAndLines boundaryPointsAndLines = calculator.GetBoundaryPointsAndLines();
            status.UlsPositiveFlexuralStatus = FindFlexuralStatus(h, input.DesignParameters.SteelPositionModule1, input.DistanceBetweenCgdAndBottomLevel, axialLoadCentered, bendingCentered, axialLoadAtBottomSteelLevel, bendingMomentAtBottomSteelLevel, boundaryPointsAndLines);
            return status;
        }

        public EnumCompoundBendingStatus FindFlexuralStatus(Length h, ISteelPositions steelPositions, Length distanceBetweenCgdAndBottomLevel, Force axialLoadCentered, Torque bendingCentered, Force axialLoadAtBottomSteelLevel, Torque bendingMomentAtBottomSteelLevel, ITSectionBoundaryPointsAndLines boundaryPointsAndLines)
        {
            // A load with both N and M exactly zero at the bottom steel level is Nul, and no
            // further test runs.
            if (axialLoadAtBottomSteelLevel.Meganewtons == 0 && bendingMomentAtBottomSteelLevel.MeganewtonMeters == 0)
                return EnumCompoundBendingStatus.Nul;

            // The tension test uses the centred load, not the load moved to the steel, because it
            // compares the eccentricity with the steel levels.
            if (IsFullyOnTension(axialLoadCentered, bendingCentered, h, steelPositions, distanceBetweenCgdAndBottomLevel))
                return EnumCompoundBendingStatus.FullyOnTension;

            // The order matters: D and E both mean fully compressed, and F is only checked once
            // the point lies above both of them.
            if (IsPointBelowLine(axialLoadAtBottomSteelLevel, bendingMomentAtBottomSteelLevel, boundaryPointsAndLines.LineD))
                return EnumCompoundBendingStatus.FullyCompressed;

            if (IsPointBelowLine(axialLoadAtBottomSteelLevel, bendingMomentAtBottomSteelLevel, boundaryPointsAndLines.LineE))
                return EnumCompoundBendingStatus.FullyCompressed;

            if (IsPointBelowLine(axialLoadAtBottomSteelLevel, bendingMomentAtBottomSteelLevel, boundaryPointsAndLines.LineF))
                return EnumCompoundBendingStatus.CompressedNoBottomSteel;

            // A point that lies on or above all three lines falls through to this last status.
            return EnumCompoundBendingStatus.CompleteCompression;
        }

        private bool IsPointBelowLine(Force axialLoadAtBottomSteelLevel, Torque bendingMomentAtBottomSteelLevel, Tuple<double, Force> line)
        {
            // Each line is N = slope × M + intercept, with the slope in Item1 and the intercept in
            // Item2, in MN and MNm. The point is below the line only when its N is strictly
            // smaller.
            return axialLoadAtBottomSteelLevel.Meganewtons < (line.Item1 * bendingMomentAtBottomSteelLevel.MeganewtonMeters) + (line.Item2).Meganewtons;
        }

        private bool IsFullyOnTension(Force axialLoadCentered, Torque bendingCentered, Length h, ISteelPositions steelPositions, Length distanceBetweenCgdAndBottomLevel)
        {
            // Positions are measured from mid-height, positive upwards. The centroid offset is its
            // height above the bottom minus h/2.
            Length yValueAbsoluteReferential = distanceBetweenCgdAndBottomLevel - (h / 2);
            Length eccentricity = GetEccentricity(bendingCentered, axialLoadCentered);
            Length eccentricityAbsoluteReferential = yValueAbsoluteReferential + eccentricity;
            Length dbottom = steelPositions.Dbottom;
            Length dBottomAbsoluteReferential = -(h / 2) + dbottom;

            Length dtop = steelPositions.Dtop;
            Length dTopAbsoluteReferential = (h / 2) - dtop;

            // True only for a tensile N (negative) whose load point lies between the bottom steel
            // (inclusive) and the top steel (exclusive). For example, with h = 0.6 m, dtop =
            // dbottom = 0.05 m and the centroid at mid-height, N = -1 MN and M = 0.1 MNm give e =
            // -0.1 m. That lies inside [-0.25, 0.25), so the result is true.
            return (axialLoadCentered.Meganewtons < 0 && (dBottomAbsoluteReferential <= eccentricityAbsoluteReferential && eccentricityAbsoluteReferential < dTopAbsoluteReferential));
        }


        private Length GetEccentricity(Torque bending, Force axialLoad)
        {
            // With no axial load the eccentricity is taken as zero instead of dividing by zero.
            if (axialLoad.Kilonewtons == 0)
                return Length.Zero;

            return bending / axialLoad;
        }
    }
}
