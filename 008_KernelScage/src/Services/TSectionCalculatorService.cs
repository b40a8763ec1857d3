/*
 * Designs and checks a T-shaped reinforced concrete section once for each set of design parameters
 * in the input. Each set goes through the same steps. Steel and concrete design objects are built
 * from the wall material. The bending signs that have both ULS and SLS moments are found. The
 * T-section design runs, and the practical steel areas may be replaced by the larger of the ULS
 * and SLS required areas. The SLS stress and crack checks then run on those practical areas, and
 * the ULS and SLS validity flags are set. The practical areas are changed inside the input's
 * parameter objects, so that change must come before the checks that read them.
 */
using System.Collections.Generic;
using KernelReinforcedConcrete.Rectangular;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.Shared;
using KernelReinforcedConcrete.Rectangular.SlsRectangularFlexural;
using KernelReinforcedConcrete.SectionT;
using KernelReinforcedConcrete.SlsCrack;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Checks;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Shared;
using ScageBusinessLibrary.Results.Design.Sls.Crack;
using ScageBusinessLibrary.Results.Design.Sls.Crack.Interfaces;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.Interfaces;
using ScageBusinessLibrary.Serialization;
using ScageBusinessLibrary.Wall;
using SydeNo.InterProcessCommunication;
using SydeNo.InterProcessCommunication.Kernel;
using UnitsNet;
using ITorsor = ScageBusinessLibrary.Loads.ITorsor;
//to work with Units.Net
#pragma warning disable CS0618 


namespace KernelScage.Services;

public class TSectionCalculatorService
    : KernelService<ITSectionDesignCalculationInput, List<ISectionResults>>, ICircularCalculatorService {
    public TSectionCalculatorService(int portNumber) : base(portNumber) { }

    public override int OutputProtocolVersion => 1;

    public override int InputProtocolVersion => 1;

    protected override ITSectionDesignCalculationInput GetInputFromMessage(BinaryReader reader) {
        return SerializationUtils.DeSerializeTSectionDesignCalculationInput(reader);
    }

    protected override void WriteResultToOutput(List<ISectionResults> output, BinaryWriter writer) {
        writer.Write(output.Count);
        foreach (var results in output) {
            SerializationUtils.Serialize(results, writer);
        }
    }

    public override List<ISectionResults> GetResult(ITSectionDesignCalculationInput input) {
        var results = new List<ISectionResults>();

        // for each loads case
        foreach (var designParameters in input.DesignParameters) {
            // A null parameter set yields a null entry, so each result keeps the position of its
            // parameter set.
            results.Add(Calculate(designParameters, input.Geometry, input.WallMaterial, input.DefaultCalculation));
        }

        return results;
    }

    private ISectionResults Calculate(ISectionCalculationParameters designParameters,
        ITSectionGeometry tGeometry, IWallMaterial wallMaterial, bool defaultCalculation) {
        if (designParameters == null) {
            return null;
        }

        // define some design elements
        var steelDesignUls = new SteelDesign(wallMaterial.Steel, wallMaterial.PartialFactors[designParameters.UlsSituation].GammaS, 
            wallMaterial.PartialFactors[designParameters.UlsSituation].AlphaE);
        // The ULS and SLS steel designs differ only in the partial factors, which are looked up by
        // the ULS or SLS situation of this parameter set.
        var steelDesignSls = new SteelDesign(wallMaterial.Steel, wallMaterial.PartialFactors[designParameters.SlsSituation].GammaS, 
            wallMaterial.PartialFactors[designParameters.SlsSituation].AlphaE);
        // The ULS and SLS concrete designs are built from identical arguments as two separate
        // instances.
        var concreteDesignUls = new ConcreteDesign(wallMaterial.Concrete, wallMaterial.ConcreteDesignParameters);
        var concreteDesignSls = new ConcreteDesign(wallMaterial.Concrete, wallMaterial.ConcreteDesignParameters);

        var designMaterials = new DesignMaterials {
            ConcreteDesignUls = concreteDesignUls,
            ConcreteDesignSls = concreteDesignSls,
            SteelDesignUls = steelDesignUls,
            SteelDesignSls = steelDesignSls
        };
        // define calculation parameters common to SLS and ULS
        var calculationInput = new TSectionDesignInput {
            TSection = tGeometry,
            DesignMaterials = designMaterials,
            DesignParameters = designParameters,
            PartialFactorsGetter = wallMaterial.PartialFactors,
            DistanceBetweenCgdAndBottomLevel = tGeometry.YcdgFromBottomOfSection,
            DistanceBetweenCdgAndMiddleLevel = tGeometry.YcgdFromMiddleOfSection,
        };


        // for each side, if ULS/SLS requested at least for LOADS
        var sidesToBeCalculated = DefineSidesToBeCalculated(calculationInput.DesignParameters);
        var calcSide = IdentifyCalculationSide(sidesToBeCalculated);

        // Only the sides whose ULS and SLS moments are both present are designed.
        var resultsTransition = new TSectionDesignService().Calculate(calculationInput, sidesToBeCalculated, calcSide);

        // by default, practical steel sections are the largest of the ULS and SLS design sections
        if (defaultCalculation) {
            // When defaultCalculation is set, each practical area becomes the larger required
            // area. For example, if ULS AsLeft is 0.0012 m² and SLS AsLeft is 0.0015 m², the
            // practical left area becomes 0.0015 m². The area is written into the input's own
            // steel set, so the SLS stress check, the crack check and the ULS comparison below all
            // use the new value.
            var practicalLeft = designParameters.PracticalSteelSectionsSet.AsLeft;
            practicalLeft.Section = Area.FromSquareMeters(Math.Max(resultsTransition.Uls.AsLeft.SquareMeters,
                resultsTransition.Sls.AsLeft.SquareMeters));
            var practicalRight = designParameters.PracticalSteelSectionsSet.AsRight;
            practicalRight.Section = Area.FromSquareMeters(Math.Max(resultsTransition.Uls.AsRight.SquareMeters,
                resultsTransition.Sls.AsRight.SquareMeters));
        }

        SectionResults sectionResults = new SectionResults {
            Design = resultsTransition
        };
        sectionResults.SlsCheck.PositiveFlexural = new SectionCheckResultsSlsFlexural();
        sectionResults.SlsCheck.NegativeFlexural = new SectionCheckResultsSlsFlexural();
        // The crack check runs after the practical areas may have been replaced, so it sees the
        // final steel.
        sectionResults.SlsCheck.CrackResults = GetSlsCrackCheck(calculationInput, sidesToBeCalculated);

        // for Circular and TSection, we consider Wall Sls check
        var section = new RectangularSectionGeometry();
        // The SLS stress check uses a rectangle with the full height H and the web width Bw, so
        // the flange is not part of this check.
        section.Thickness = tGeometry.H;
        section.Width = tGeometry.Bw;

        // Bending counts as positive only when an SLS positive moment exists, is a number and is
        // above zero. A missing load section, a NaN, zero or any negative moment selects negative
        // bending; for example, MPos = 0 kN·m gives Negative.
        bool isPositiveBending = !double.IsNaN(designParameters.LoadSection?.Sls?.MPos.KilonewtonMeters ?? double.NaN)
                                 && designParameters.LoadSection?.Sls?.MPos.KilonewtonMeters > 0.0;
        var bendingSign = isPositiveBending ? EnumBendingSign.Positive : EnumBendingSign.Negative;

        // Runs in check mode on the practical areas, with the right area passed before the left
        // one.
        var service =
            new RectangularCompoundBendingSlsCheckService(designParameters, tGeometry, steelDesignSls,
                    designParameters.PracticalSteelSectionsSet.AsRight.Section,
                    designParameters.PracticalSteelSectionsSet.AsLeft.Section,
                    tGeometry.YcdgFromBottomOfSection)
                .GetResults(bendingSign, EnumCalculationType.Check);
        // The computed stresses overwrite the design's SLS flexural result for the chosen sign
        // only. The result for the other sign keeps whatever the design produced.
        var partial = (bendingSign == EnumBendingSign.Positive)
            ? sectionResults.Design.Sls.PositiveFlexural
            : sectionResults.Design.Sls.NegativeFlexural;

        partial.SigmaS1 = service.SigmaS1;
        partial.SigmaS2 = service.SigmaS2;
        partial.SigmaConcreteMax = service.SigmaC;
        partial.X = service.CompressedHeightNotCracked;

        // Any situation other than Frequent uses the quasi-permanent concrete stress limit.
        var slsConcreteSigmaMaxAllowed = designParameters.SlsSituation == EnumSlsSituation.Frequent
            ? concreteDesignSls.SlsSigmaMaxAllowedFrequent
            : concreteDesignSls.SlsSigmaMaxAllowedQuasiPermanent;

        // In positive bending, SigmaS1 belongs to the left steel and SigmaS2 to the right. A side
        // with zero practical area has its stress set to zero so that it cannot fail the steel
        // limit.
        if (bendingSign == EnumBendingSign.Positive) {
            if (designParameters.PracticalSteelSectionsSet.AsLeft.Section.SquareMeters.Equals(0d)) {
                partial.SigmaS1 = Pressure.Zero;
            }

            if (designParameters.PracticalSteelSectionsSet.AsRight.Section.SquareMeters.Equals(0d)) {
                partial.SigmaS2 = Pressure.Zero;
            }

            sectionResults.IsSlsValid = partial.SigmaS1 <= designParameters.SlsSigmaLeft;
            sectionResults.IsSlsValid &= partial.SigmaS2 <= designParameters.SlsSigmaRight;
            // Concrete stress may exceed its limit by up to 0.01 MPa. For example, with a limit of
            // 18 MPa, a stress of 18.008 MPa still passes.
            sectionResults.IsSlsValid &= partial.SigmaConcreteMax.Megapascals <= slsConcreteSigmaMaxAllowed.Megapascals + 0.01;
        } else {
            // In negative bending the roles swap: SigmaS1 belongs to the right steel and is
            // checked against the right limit, and SigmaS2 belongs to the left.
            if (designParameters.PracticalSteelSectionsSet.AsRight.Section.SquareMeters.Equals(0d)) {
                partial.SigmaS1 = Pressure.Zero;
            }

            if (designParameters.PracticalSteelSectionsSet.AsLeft.Section.SquareMeters.Equals(0d)) {
                partial.SigmaS2 = Pressure.Zero;
            }

            sectionResults.IsSlsValid = partial.SigmaS1 <= designParameters.SlsSigmaRight;
            sectionResults.IsSlsValid &= partial.SigmaS2 <= designParameters.SlsSigmaLeft;
            sectionResults.IsSlsValid &= partial.SigmaConcreteMax.Megapascals <= slsConcreteSigmaMaxAllowed.Megapascals + 0.01;
        }

        // If the design has no ULS result, IsUlsValid is left unchanged. Otherwise it is true only
        // when both practical areas are at least the ULS required areas and the shear VEd stays
        // below VRd,max.
        if (sectionResults.Design.Uls != null) {
            sectionResults.IsUlsValid = designParameters.PracticalSteelSectionsSet.AsLeft.Section >= sectionResults.Design.Uls.AsLeft
                                        && designParameters.PracticalSteelSectionsSet.AsRight.Section >= sectionResults.Design.Uls.AsRight
                                        && resultsTransition.Uls.Shear.VedLessThanVRdMax;
        }

        return sectionResults;
    }

    /// <summary>
    /// A sign is calculated only when both its ULS and SLS moments are numbers. LoadSection, Uls
    /// and Sls are accessed without null checks, so all three must be present.
    /// </summary>
    private FlexuralCalculationSidesToBeCalculated DefineSidesToBeCalculated(ISectionCalculationParameters designParameters) {
        var positive = !double.IsNaN(designParameters.LoadSection.Uls.MPos.KilonewtonMeters) &&
                       !double.IsNaN(designParameters.LoadSection.Sls.MPos.KilonewtonMeters);
        var negative = !double.IsNaN(designParameters.LoadSection.Uls.MNeg.KilonewtonMeters) &&
                       !double.IsNaN(designParameters.LoadSection.Sls.MNeg.KilonewtonMeters);

        return new FlexuralCalculationSidesToBeCalculated(positive, negative);
    }


    /// <summary>
    /// Maps the two flags to a side: both flags give Both, one flag gives that sign, and neither
    /// gives None.
    /// </summary>
    private EnumCalculationSide IdentifyCalculationSide(FlexuralCalculationSidesToBeCalculated sidesToBeCalculated) {
        if (sidesToBeCalculated.Positive && sidesToBeCalculated.Negative) {
            return EnumCalculationSide.Both;
        }

        if (sidesToBeCalculated.Positive) {
            return EnumCalculationSide.Positive;
        }

        if (sidesToBeCalculated.Negative) {
            return EnumCalculationSide.Negative;
        }

        return EnumCalculationSide.None;
    }

    /// <summary>
    /// Returns an empty crack result when no practical steel is given. When steel is given but
    /// crack opening is not requested, it returns null. Otherwise the crack service computes the
    /// result from the per-side SLS flexural checks, and a side that is not calculated passes an
    /// empty flexural result.
    /// </summary>
    private ISectionCheckResultsSlsCrackResults GetSlsCrackCheck(
        TSectionDesignInput calculationInput,
        FlexuralCalculationSidesToBeCalculated sidesToBeCalculated) {
        var crackCheck = new SectionCheckResultsSlsCrackResults();

        // Sls cracking calculations : we only calculate if steelSection is provided
        bool isPracticalCalculation = ArePracticalSteelSectionsProvided(calculationInput.DesignParameters.PracticalSteelSectionsSet);
        ISectionCheckResultsSlsFlexural slsFlexuralPositive = new SectionCheckResultsSlsFlexural();
        ISectionCheckResultsSlsFlexural slsFlexuralNegative = new SectionCheckResultsSlsFlexural();
        if (isPracticalCalculation) {
            if (sidesToBeCalculated.Positive) {
                var checkServiceSlsPos = new RectangularCheckServiceSls(
                    calculationInput.DesignParameters,
                    calculationInput.TSection,
                    calculationInput.DesignMaterials.SteelDesignSls,
                    EnumBendingSign.Positive,
                    calculationInput.DistanceBetweenCgdAndBottomLevel);
                slsFlexuralPositive = checkServiceSlsPos.GetSlsCheckResults();
            }

            if (sidesToBeCalculated.Negative) {
                var checkServiceSlsNeg = new RectangularCheckServiceSls(
                    calculationInput.DesignParameters,
                    calculationInput.TSection,
                    calculationInput.DesignMaterials.SteelDesignSls,
                    EnumBendingSign.Negative,
                    calculationInput.DistanceBetweenCgdAndBottomLevel);
                slsFlexuralNegative = checkServiceSlsNeg.GetSlsCheckResults();
            }

            var slsCrackService = new SlsCrackService(
                calculationInput.DesignParameters,
                calculationInput.TSection,
                calculationInput.DesignMaterials,
                sidesToBeCalculated,
                calculationInput.DesignParameters.CrackOpeningInputParameters,
                calculationInput.DistanceBetweenCgdAndBottomLevel,
                0);

            if (calculationInput.DesignParameters.CrackOpeningInputParameters.CrackOpeningRequested)
                return slsCrackService.Calculate(slsFlexuralPositive, slsFlexuralNegative);
            else
                return null;
        }

        return crackCheck;
    }
     

    /// <summary>
    /// Practical steel counts as provided unless the set is null or both areas are exactly zero.
    /// For example, 0 cm² on the left and 5 cm² on the right returns true. AsLeft and AsRight are
    /// read without null checks.
    /// </summary>
    private bool ArePracticalSteelSectionsProvided(ISteelSectionsSet practicalSteelSectionsSet) {
        if (practicalSteelSectionsSet == null) {
            return false;
        }

        if (practicalSteelSectionsSet.AsLeft.Section.SquareCentimeters == 0) {
            if (practicalSteelSectionsSet.AsRight.Section.SquareCentimeters == 0) {
                return false;
            }
        }

        return true;
    }
}
#pragma warning restore CS0618 
