/*
 * Computes service-limit crack widths Wk for the bending sides requested. For each side it builds
 * crack-analysis inputs from that side's SLS flexural check, choosing the tensioned layer, steel
 * position and equivalent diameter for the sign. It then either sets Wk to zero for uncracked or
 * steel-free cases or hands the inputs to SlsCrackSideService. A side that is not requested is
 * left unassigned in the returned result.
 */
using KernelReinforcedConcrete.Rectangular.SlsRectangularFlexural;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.Shared;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Checks;
using ScageBusinessLibrary.Results.Design.Sls.Crack;
using ScageBusinessLibrary.Results.Design.Sls.Crack.Interfaces;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace KernelReinforcedConcrete.SlsCrack;

public class SlsCrackService
{
    private readonly ISectionCalculationParameters _designParameters;
    private readonly IPolygonSectionGeometry _sectionGeometry;
    private readonly IConcreteDesign _concreteDesignSls;
    private readonly ISteelDesign _steelDesignSls;
    /// <summary>
    /// Flags choosing which sides run; each side's check argument is read only when its flag is
    /// set.
    /// </summary>
    private readonly FlexuralCalculationSidesToBeCalculated _sidesToBeCalculated;
    private readonly ICrackOpeningInputParameters _crackOpeningInputParameters;
    private readonly Length _distanceBetweenCgdAndBottomLevel;
    /// <summary>
    /// Zero, the default, makes SlsCrackSideService use the rectangular effective area; a positive
    /// value, in metres, is passed as PileDiameter and selects the circular one.
    /// </summary>
    private readonly double _circularSectionDiameter;

    public SlsCrackService(ISectionCalculationParameters designParameters,
        IPolygonSectionGeometry sectionGeometry,
        IDesignMaterials designMaterials,
        FlexuralCalculationSidesToBeCalculated sidesToBeCalculated,
        ICrackOpeningInputParameters crackOpeningInputParameters,
        Length distanceBetweenCgdAndBottomLevel,
        double circularSectionDiameter = 0)
    {
        _designParameters = designParameters;
        _sectionGeometry = sectionGeometry;
        _concreteDesignSls = designMaterials.ConcreteDesignSls;
        _steelDesignSls = designMaterials.SteelDesignSls;
        _sidesToBeCalculated = sidesToBeCalculated;
        _crackOpeningInputParameters = crackOpeningInputParameters;
        _distanceBetweenCgdAndBottomLevel = distanceBetweenCgdAndBottomLevel;
        _circularSectionDiameter = circularSectionDiameter;
    }

    public ISectionCheckResultsSlsCrackResults Calculate(ISectionCheckResultsSlsFlexural positiveSlsCheck,
        ISectionCheckResultsSlsFlexural negativeSlsCheck)
    {
        var slsCheckResult = new SectionCheckResultsSlsCrackResults();
        // Reused for both sides; each branch builds a fresh instance before use.
        IDesignParmetersForCrackAnalysis designParmeters;

        // PracticalSteelSectionsSet must be set, as both layer areas are read before any side is
        // processed.
        var asRight = _designParameters.PracticalSteelSectionsSet.AsRight.Section;
        var asLeft = _designParameters.PracticalSteelSectionsSet.AsLeft.Section;
        var slsRectangularCompoundBendingSlsCheckService = new RectangularCompoundBendingSlsCheckService(
            _designParameters, _sectionGeometry, _steelDesignSls, asRight, asLeft, _distanceBetweenCgdAndBottomLevel);

        if (_sidesToBeCalculated.Positive)
        {
            // Positive bending takes the bottom steel position, the left layer as tensioned As1
            // and the left equivalent diameter; D is thickness minus that position.
            var d1Positive = _designParameters.SteelPositionModule1.Dbottom;
            designParmeters = new DesignParmetersForCrackAnalysis
            {
                BendingSign = EnumBendingSign.Positive,
                SteelPosition = d1Positive,
                D = _sectionGeometry.Thickness - d1Positive,
                As1 = asLeft,
                As2 = asRight,
                X = positiveSlsCheck.CompressedHeightNotCracked,
                EquivalentDiameter = _crackOpeningInputParameters.EquivalentDiametersSet.Left,
                SigmaS1 = positiveSlsCheck.SigmaS1,
                BendingStatus = positiveSlsCheck.BendingStatus,
                PileDiameter = Length.FromMeters(_circularSectionDiameter),
                ConcreteTopStress = positiveSlsCheck.ConcreteTopStress,
                ConcreteBottomStress = positiveSlsCheck.ConcreteBottomStress
            };
            // Wk is forced to zero when there is no tensioned steel, no steel tension, or the
            // section is uncracked. This also keeps a zero As1 or SigmaS1 out of the side service,
            // where RhoPeff would reach zero.
            // Uncracked: both layers compressed (the SLS check names it FullyTractioned..., its
            // names being reversed) or no stress at all.
            if (designParmeters.As1.SquareMeters < Constants.ToleranceDouble ||
                designParmeters.SigmaS1.Megapascals < Constants.ToleranceDouble ||
                positiveSlsCheck.BendingStatus is EnumCompoundBendingStatus.FullyTractionedSteelBottomLargerButGreaterZeroDueToShear or EnumCompoundBendingStatus.FullyTractionedSteelTopLargerButGreaterZeroDueToShear ||
                positiveSlsCheck.BendingStatus == EnumCompoundBendingStatus.UncompressedAndUntractionedDueToShear)
            {
                // The zero result carries only Wk; every other field keeps its default.
                ISlsCrackSideResults zeroWk = new SlsCrackSideResults { Wk = Length.Zero };
                slsCheckResult.Positive = zeroWk;
            }
            else
            {
                // A new side service per side, since it keeps that side's inputs and results as
                // its own state.
                var slsCrackSideService = new SlsCrackSideService(_designParameters, _sectionGeometry, _concreteDesignSls,
                    _steelDesignSls, designParmeters);
                slsCheckResult.Positive = new SlsCrackSideResults();
                slsCheckResult.Positive = slsCrackSideService.GetResults();
            }
        }

        if (_sidesToBeCalculated.Negative)
        {
            // Mirror of the positive side: top steel position, right layer as As1, left layer as
            // As2 and the right equivalent diameter.
            var d1Negative = _designParameters.SteelPositionModule1.Dtop;
            designParmeters = new DesignParmetersForCrackAnalysis
            {
                BendingSign = EnumBendingSign.Negative,
                SteelPosition = d1Negative,
                D = _sectionGeometry.Thickness - d1Negative,
                As1 = asRight,
                As2 = asLeft,
                X = negativeSlsCheck.CompressedHeightNotCracked,
                EquivalentDiameter = _crackOpeningInputParameters.EquivalentDiametersSet.Right,
                SigmaS1 = negativeSlsCheck.SigmaS1,
                BendingStatus = negativeSlsCheck.BendingStatus,
                PileDiameter = Length.FromMeters(_circularSectionDiameter),
                ConcreteTopStress = negativeSlsCheck.ConcreteTopStress,
                ConcreteBottomStress = negativeSlsCheck.ConcreteBottomStress
            };

            // Same zero-width conditions as the positive side, applied to the negative check.
            if (designParmeters.As1.SquareMeters < Constants.ToleranceDouble ||
                designParmeters.SigmaS1.Megapascals < Constants.ToleranceDouble ||
                negativeSlsCheck.BendingStatus is EnumCompoundBendingStatus.FullyTractionedSteelBottomLargerButGreaterZeroDueToShear or EnumCompoundBendingStatus.FullyTractionedSteelTopLargerButGreaterZeroDueToShear ||
                negativeSlsCheck.BendingStatus == EnumCompoundBendingStatus.UncompressedAndUntractionedDueToShear)
            {
                ISlsCrackSideResults zeroWk = new SlsCrackSideResults { Wk = Length.Zero };
                slsCheckResult.Negative = zeroWk;
            }
            else
            {
                var slsCrackSideService = new SlsCrackSideService(_designParameters, _sectionGeometry, _concreteDesignSls,
                    _steelDesignSls, designParmeters);
                slsCheckResult.Negative = slsCrackSideService.GetResults();
            }
        }

        // Sides whose flag is false are not assigned here.
        return slsCheckResult;
    }
}
