/*
 * Designs a rectangular section under compound bending, flexure and shear from a single input.
 * Calculate first works out which moment sides are present and reduces them to one calculation
 * side. It then builds the flexural status analysis, runs it, and hands the analysis and the input
 * to the shear design step. That step's result is stored and returned. The fields keep the state
 * of the latest Calculate call only.
 */
using KernelReinforcedConcrete.Rectangular.RectangularFlexural;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.Shared;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.StatusAnalysis;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Shared;

namespace KernelReinforcedConcrete.Rectangular
{
    public class RectangularDesignService : IRectangularDesignService
    {
        private IDesignRectangularSectionInput _input;

        internal FlexuralCalculationSidesToBeCalculated SidesToBeCalculated { get; private set; }

        private EnumCalculationSide _calculationSide;

        private IRectangularCompoundBendingFlexuralStatus _compoundBendingFlexuralStatus;
        
        public ISectionResults DesignRectangularSectionResult { get; private set; }

        public ISectionResults Calculate(IDesignRectangularSectionInput input)
        {
            _input = input;
            // This must run before IdentifyCalculationSide, which reads this property instead of
            // taking an argument.
            SidesToBeCalculated = DefineSidesToBeCalculated(input.DesignParameters);
            _calculationSide = IdentifyCalculationSide();

            // The result is also kept in DesignRectangularSectionResult for later reads.
            DesignRectangularSectionResult = CompoundBendingFlexuralShearDesign(_input, _calculationSide);
            return DesignRectangularSectionResult;
        }

        private ISectionResults CompoundBendingFlexuralShearDesign(IDesignRectangularSectionInput input, EnumCalculationSide calculationSide)
        {
            _compoundBendingFlexuralStatus = new RectangularCompoundBendingFlexuralStatus(
                input.DesignParameters,
                input.SectionGeometry,
                input.DesignMaterials.ConcreteDesignUls,
                input.DesignMaterials.ConcreteDesignSls,
                input.DistanceBetweenCgdAndBottomLevel,
                calculationSide);
            _compoundBendingFlexuralStatus.GenerateAnalysisAndStatus();

            var analysisDesign = new RectangularCompoundBendingFlexuralShearDesign(_calculationSide, SidesToBeCalculated,
                _compoundBendingFlexuralStatus,
                input.DesignParameters, input.SectionGeometry, input.DesignMaterials, input.DistanceBetweenCgdAndBottomLevel);
            return analysisDesign.Calculate();
        }

        private FlexuralCalculationSidesToBeCalculated DefineSidesToBeCalculated(ScageBusinessLibrary.Wall.ISectionCalculationParameters designParameters)
        {
            // A side counts only when both its ULS and its SLS moment are numbers; NaN in either
            // one drops the side. For example, ULS MPos 50 kN·m with SLS MPos NaN makes positive
            // false.
            var positive = !double.IsNaN(designParameters.LoadSection.Uls.MPos.KilonewtonMeters) && !double.IsNaN(designParameters.LoadSection.Sls.MPos.KilonewtonMeters);
            var negative = !double.IsNaN(designParameters.LoadSection.Uls.MNeg.KilonewtonMeters) && !double.IsNaN(designParameters.LoadSection.Sls.MNeg.KilonewtonMeters);
            return new FlexuralCalculationSidesToBeCalculated(positive, negative);
        }

        private EnumCalculationSide IdentifyCalculationSide()
        {
            // When both sides are present, that case is chosen first; with neither present the
            // result is None.
            if (SidesToBeCalculated.Positive && SidesToBeCalculated.Negative)
                return EnumCalculationSide.Both;
            if (SidesToBeCalculated.Positive)
                return EnumCalculationSide.Positive;
            if (SidesToBeCalculated.Negative)
                return EnumCalculationSide.Negative;
            return EnumCalculationSide.None;
        }
    }
}
