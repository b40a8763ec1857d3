/*
 * Runs the full design of a T section by running the ULS flexural and shear service first, then
 * the SLS service, and joining both results in one SectionDesignResults. Each call builds new
 * service objects, so no state is shared between calls.
 */
using KernelReinforcedConcrete.SectionT.TSectionUlsFlexural;
using KernelReinforcedConcrete.SectionT.StatusAnalysis;
using KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralCalculation;
using KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralReinforcementCalculator;
using KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralStatusAnalysis;
using KernelReinforcedConcrete.Rectangular;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.Shared;
using KernelReinforcedConcrete.Shear;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Shared;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.Interfaces;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Results.Design.Uls.Shear;
using ScageBusinessLibrary.Wall;

namespace KernelReinforcedConcrete.SectionT
{
    public class TSectionDesignService : ITSectionDesignService
    {
        public ISectionResults TSectionResult { get; private set; }

        /// <summary>
        /// The calculation side is passed to the ULS results unchanged. Each service reads the same
        /// input on its own, so the order between the ULS and SLS steps does not change their
        /// results.
        /// </summary>
        public ISectionDesignResults Calculate(IDesignTSectionInput input, FlexuralCalculationSidesToBeCalculated sidesToBeCalculated, ScageBusinessLibrary.Results.Design.Shared.EnumCalculationSide calculationSide)
        {
            var ulsCalculationService = new TSectionUlsFlexuralCalculationService();
            ISectionDesignResultsUls ulsDesignResults = ulsCalculationService.GetUlsDesignResults(input, calculationSide);

            var slsCalculationService = new TSectionSlsFlexuralCalculationService();
            // SLS results come from running the section through the rectangular design service.
            ISectionDesignResultsSls slsDesignResults = slsCalculationService.GetResults(input);

            // This object is built here and returned, not stored in TSectionResult.
            return new SectionDesignResults()
            {
                Uls = ulsDesignResults,
                Sls = slsDesignResults
            };
        }
    }
}
