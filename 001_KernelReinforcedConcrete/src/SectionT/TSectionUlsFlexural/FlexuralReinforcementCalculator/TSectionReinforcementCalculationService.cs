/*
 * Picks the T-section ULS reinforcement calculator that matches a compound bending status and
 * returns its flexural results.
 */
using KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralCalculation;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralReinforcementCalculator
{
    public class TSectionReinforcementCalculationService
    {
        #region methods




        public ISectionDesignResultsUlsFlexural GetUlsResults(IDesignTSectionInput input, EnumCompoundBendingStatus flexuralBendingStatus)
        {
            // Any status without a case, including the two where the steel layers suffice without
            // concrete, returns this empty result.
            ISectionDesignResultsUlsFlexural result = new UlsDesignSectionFlexuralResults();
            switch (flexuralBendingStatus)
            {
                // FullyCompressed goes to the partially compressed calculator, while
                // CompleteCompression and CompressedNoBottomSteel share the fully compressed one.
                case EnumCompoundBendingStatus.FullyCompressed:
                    {
                        var calculator = new TSectionPartiallyCompressedSteelSectionCalculator();
                        result = calculator.GetResults(input);
                        break;
                    }
                case EnumCompoundBendingStatus.CompleteCompression:
                case EnumCompoundBendingStatus.CompressedNoBottomSteel:
                    {
                        var calculator = new TSectionFullyCompressedSteelSectionCalculator();
                        result = calculator.GetResults(input);
                        break;
                    }
                // Each calculator is created per call and receives the whole input; the service
                // itself holds no state between calls.
                case EnumCompoundBendingStatus.FullyOnTension:
                    {
                        var calculator = new TSectionFullyOnTensionSteelSectionCalculator();
                        result = calculator.GetResults(input);
                        break;
                    }
                case EnumCompoundBendingStatus.MinusBtmAndTopSteelLayerAreEnoughConcreteNotNeeded:
                    {
                        break;
                    }
                case EnumCompoundBendingStatus.MPlusBtmAndTopSteelLayerAreEnoughConcreteNotNeeded:
                    {
                        break;
                    }

            }
            return result;
        }

        #endregion
    }
}
