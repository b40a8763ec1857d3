/*
 * Runs a serviceability stress check for one bending sign using the practical reinforcement
 * already chosen for the section. The constructor fixes the loads, geometry, steel and sign,
 * reading the right steel area as top and the left one as bottom. Each GetSlsCheckResults call
 * builds a fresh compound bending check from these values and runs it in check mode.
 */
using KernelReinforcedConcrete.Rectangular.RectangularFlexural;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Checks;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using Force = UnitsNet.Force;
using Torque = UnitsNet.Torque;

namespace KernelReinforcedConcrete.Rectangular.SlsRectangularFlexural
{
    public class RectangularCheckServiceSls : IRectangularCheckServiceSls
    {
        public RectangularCheckServiceSls(ISectionCalculationParameters designParameters,
            IPolygonSectionGeometry sectionGeometry, ISteelDesign steelDesign, EnumBendingSign bendingSign,
            Length distanceBetweenCgdAndBottomLevel)
        {
            _designParameters = designParameters;
            _sectionGeometry = sectionGeometry;
            _steelDesign = steelDesign;
            _bendingSign = bendingSign;

            // AsRight is read as the top layer and AsLeft as the bottom layer. Swapping them swaps
            // which area gets the zTop and zBottom lever arms in the check.
            _asTop = designParameters.PracticalSteelSectionsSet.AsRight.Section;
            _asBottom = designParameters.PracticalSteelSectionsSet.AsLeft.Section;
            _distanceBetweenCgdAndBottomLevel = distanceBetweenCgdAndBottomLevel;
        }

        readonly ISectionCalculationParameters _designParameters;
        readonly ISteelDesign _steelDesign;
        readonly IPolygonSectionGeometry _sectionGeometry;
        readonly EnumBendingSign _bendingSign;
        readonly Area _asTop;
        readonly Area _asBottom;
        readonly Length _distanceBetweenCgdAndBottomLevel;

        public ISectionCheckResultsSlsFlexural GetSlsCheckResults()
        {
            var rectangularCompoundBendingSlsCheckService = new RectangularCompoundBendingSlsCheckService(_designParameters,
                _sectionGeometry, _steelDesign, _asTop, _asBottom, _distanceBetweenCgdAndBottomLevel);

            // Check mode returns zero stresses for a near-zero moment, and also when both steel
            // areas are at most 1e-6 m².
            return rectangularCompoundBendingSlsCheckService.GetResults(_bendingSign, EnumCalculationType.Check);
        }
    }
}
