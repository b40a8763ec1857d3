/*
 * Builds the ULS results of a T section in order: status analysis, then reinforcement for the
 * positive status, then shear from the longitudinal steel. Negative bending gets a default results
 * object and is not designed. The shear step chooses the longitudinal areas from the user's
 * practical steel when any is given, and from the design areas otherwise. It then orders them into
 * left (larger) and right (smaller) and picks the effective depth from the side with more steel.
 */
using KernelReinforcedConcrete.Rectangular.RectangularFlexural;
using KernelReinforcedConcrete.SectionT.StatusAnalysis;
using KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralReinforcementCalculator;
using KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralStatusAnalysis;
using KernelReinforcedConcrete.Shear;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Shared;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Results.Design.Uls.Shear;
using ScageBusinessLibrary.Wall;
using System;
using System.Linq;
using UnitsNet;

namespace KernelReinforcedConcrete.SectionT.TSectionUlsFlexural
{
    public class TSectionUlsFlexuralCalculationService
    {
        public ISectionDesignResultsUls GetUlsDesignResults(IDesignTSectionInput input, EnumCalculationSide calculationSide)
        {
            var statusAnalyser = new TSectionFlexuralStatusAnalyser();
            // Only UlsPositiveFlexuralStatus from this status drives the reinforcement design.
            ITSectionFlexuralStatus rectangularFlexuralStatus = statusAnalyser.GetFlexuralStatus(input);

            var reinforcementLowsCalculator = new TSectionReinforcementCalculationService();
            ISectionDesignResultsUlsFlexural PositiveFlexuralResults = reinforcementLowsCalculator.GetUlsResults(input, rectangularFlexuralStatus.UlsPositiveFlexuralStatus);
            // The negative results are never null here, so the null branches in the shear method
            // depend only on the positive result.
            var NegativeFlexuralResults = new UlsDesignSectionFlexuralResults();

            var shearResults = GetUlsShearResults(input.TSection, input.DesignParameters, PositiveFlexuralResults, NegativeFlexuralResults, input.DesignMaterials.ConcreteDesignUls, input.DesignMaterials.SteelDesignUls);

            return new SectionDesignResultsUls()
            {
                CalculationSide = calculationSide,
                PositiveFlexural = PositiveFlexuralResults,
                NegativeFlexural = NegativeFlexuralResults,
                Shear = shearResults
            };
        }

        private ISectionDesignResultsUlsShear GetUlsShearResults(IPolygonSectionGeometry sectionGeometry, ISectionCalculationParameters designParameters, ISectionDesignResultsUlsFlexural? ulsPositiveFlexuralResults, ISectionDesignResultsUlsFlexural? ulsNegativeFlexuralResults, IConcreteDesign ulsConcreteDesign, ISteelDesign ulsSteelDesign)
        {
            Area longitudinalAsLeft;
            Area longitudinalAsRight;
            Length distanceFibreSupAsDesignTop;

            ISteelPositions steelPositions = designParameters.SteelPositionModule1;
            // Computed once, it decides for every branch whether user areas replace design areas.
            var arePracticalSteelSectionsProvided = ArePracticalSteelSectionsProvided(designParameters.PracticalSteelSectionsSet);

            if (ulsPositiveFlexuralResults is not null && ulsNegativeFlexuralResults is not null)
            {
                // The top area is paired with the practical AsRight and the bottom area with
                // AsLeft, as in the single-result branches below.
                var longitudinalAsTop = GetLongitudinalAs(arePracticalSteelSectionsProvided, arePracticalSteelSectionsProvided ? designParameters.PracticalSteelSectionsSet.AsRight.Section : Area.Zero, ulsPositiveFlexuralResults.AsTop, ulsNegativeFlexuralResults.AsTop);
                var longitudinalAsBottom = GetLongitudinalAs(arePracticalSteelSectionsProvided, arePracticalSteelSectionsProvided ? designParameters.PracticalSteelSectionsSet.AsLeft.Section : Area.Zero, ulsPositiveFlexuralResults.AsBottom, ulsNegativeFlexuralResults.AsBottom);

                // Left always holds the larger of the two areas and right the smaller, whichever
                // face they come from.
                longitudinalAsLeft = longitudinalAsBottom < longitudinalAsTop ? longitudinalAsTop : longitudinalAsBottom;
                longitudinalAsRight = longitudinalAsBottom < longitudinalAsTop ? longitudinalAsBottom : longitudinalAsTop;
                // On a tie the bottom side wins, so the depth uses Dbottom.
                distanceFibreSupAsDesignTop = longitudinalAsBottom >= longitudinalAsTop
                    ? sectionGeometry.Thickness - steelPositions.Dbottom
                    : sectionGeometry.Thickness - steelPositions.Dtop;
            }
            else if (ulsPositiveFlexuralResults is not null)
            {
                longitudinalAsLeft = arePracticalSteelSectionsProvided ? designParameters.PracticalSteelSectionsSet.AsLeft.Section : ulsPositiveFlexuralResults.AsBottom;
                longitudinalAsRight = arePracticalSteelSectionsProvided ? designParameters.PracticalSteelSectionsSet.AsRight.Section : ulsPositiveFlexuralResults.AsTop;
                distanceFibreSupAsDesignTop = sectionGeometry.Thickness - steelPositions.Dbottom;
            }
            else if (ulsNegativeFlexuralResults is not null)
            {
                longitudinalAsLeft = arePracticalSteelSectionsProvided ? designParameters.PracticalSteelSectionsSet.AsRight.Section : ulsNegativeFlexuralResults.AsTop;
                longitudinalAsRight = arePracticalSteelSectionsProvided ? designParameters.PracticalSteelSectionsSet.AsLeft.Section : ulsNegativeFlexuralResults.AsBottom;
                distanceFibreSupAsDesignTop = sectionGeometry.Thickness - steelPositions.Dtop;
            }
            else
            {
                // With no flexural result at all, shear is computed with no longitudinal steel.
                longitudinalAsLeft = Area.Zero;
                longitudinalAsRight = Area.Zero;
                distanceFibreSupAsDesignTop = sectionGeometry.Thickness - steelPositions.Dtop;
            }
            
            var ulsShearCalculator = new UlsShearService(longitudinalAsLeft, longitudinalAsRight, distanceFibreSupAsDesignTop,
                    designParameters, sectionGeometry, ulsSteelDesign, ulsConcreteDesign);

            // Calculate must run before GetResults.
            ulsShearCalculator.Calculate();
            return ulsShearCalculator.GetResults();
        }

        private bool ArePracticalSteelSectionsProvided(ISteelSectionsSet practicalSteelSectionsSet)
        {
            if (practicalSteelSectionsSet is null)
                return false;

            // The practical set counts as provided when either face has a non-zero area; a null
            // set counts as not provided.
            if (practicalSteelSectionsSet.AsLeft.Section.SquareCentimeters == 0)
            {
                return practicalSteelSectionsSet.AsRight.Section.SquareCentimeters != 0;
            }

            return true;
        }

        private Area GetLongitudinalAs(bool arePracticalSteelSectionsProvided, Area asProvidedByUser, Area ulsPositiveFlexuralDesignAs, Area ulsNegativeFlexuralDesignAs)
        {
            Area As;

            if (arePracticalSteelSectionsProvided)
                As = asProvidedByUser;
            else 
                As = Area.FromSquareMeters(Math.Max(ulsPositiveFlexuralDesignAs.SquareMeters, ulsNegativeFlexuralDesignAs.SquareMeters));

            return As;
        }
    }
}
