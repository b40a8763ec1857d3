/*
 * Computes the SLS flexural results of a T section by passing its input, unchanged, to the
 * rectangular design service.
 */
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.Interfaces;
using UnitsNet;

namespace KernelReinforcedConcrete.SectionT.TSectionUlsFlexural
{
    public class TSectionSlsFlexuralCalculationService
    {
        public ISectionDesignResultsSls GetResults(IDesignTSectionInput input)
        {
            var calculator = new Rectangular.RectangularDesignService();
            // Only the SLS part is used, so the μ–λ graphics are turned off. The T geometry is
            // passed as the section geometry as it stands.
            var rectangularSectionInput = new DesignRectangularSectionInput
            {
                SectionGeometry = input.TSection,
                DesignMaterials = input.DesignMaterials,
                DesignParameters = input.DesignParameters,
                PartialFactorsGetter = input.PartialFactorsGetter,
                MuLuGraphicsRequested = false,
                DistanceBetweenCdgAndMiddleLevel = input.DistanceBetweenCdgAndMiddleLevel,
                DistanceBetweenCgdAndBottomLevel = input.DistanceBetweenCgdAndBottomLevel
            };

            var results = calculator.Calculate(rectangularSectionInput);
            // The ULS results that the rectangular service also produced are discarded.
            return results.Design.Sls;
        }
    }
}
