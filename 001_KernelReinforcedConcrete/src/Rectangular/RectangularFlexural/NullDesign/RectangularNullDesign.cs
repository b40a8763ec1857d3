/*
 * Builds a placeholder result for a null section, in which every steel area and steel stress is
 * zero. Four flexural result objects are always created, and only the pair matching the requested
 * combination is filled in. Both pairs are then wrapped into the ULS and SLS parts of one
 * SectionResults for the given side.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Shared;
using ScageBusinessLibrary.Results.Design.Sls;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.SimpleBending;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.NullDesign;

public class RectangularNullDesign
{
    public ISectionResults GetNullDesign(EnumSlsUls combination, EnumCalculationSide calculationSide)
    {
        // All four objects exist whatever the combination, so the returned Sls and Uls are both
        // non-null; the pair that is not filled keeps its constructor defaults.
        UlsDesignSectionFlexuralResults ulsDesignFlexuralResultPositive = new();
        UlsDesignSectionFlexuralResults ulsDesignFlexuralResultNegative = new();
        SectionDesignResultsSlsFlexural slsDesignFlexuralResultPositive = new();
        SectionDesignResultsSlsFlexural slsDesignFlexuralResultNegative = new();
        if (combination == EnumSlsUls.Uls)
        {
            // Only the positive result receives an empty LoadsSection, in both branches; the
            // negative one keeps its default.
            ulsDesignFlexuralResultPositive.LoadsSection = new LoadsSection();
            // The NullSection status is set on the ULS results only; the SLS results here have no
            // status field set.
            ulsDesignFlexuralResultPositive.CompoundBendingStatus = EnumCompoundBendingStatus.NullSection;
            ulsDesignFlexuralResultPositive.As1Uls = Area.Zero;
            ulsDesignFlexuralResultPositive.AsBottom = Area.Zero;
            ulsDesignFlexuralResultPositive.SigmaAs1 = Pressure.Zero;
            ulsDesignFlexuralResultPositive.As2Uls = Area.Zero;
            ulsDesignFlexuralResultPositive.AsTop = Area.Zero;
            ulsDesignFlexuralResultPositive.SigmaAs2 = Pressure.Zero;

            ulsDesignFlexuralResultNegative.CompoundBendingStatus = EnumCompoundBendingStatus.NullSection;
            ulsDesignFlexuralResultNegative.As1Uls = Area.Zero;
            ulsDesignFlexuralResultNegative.AsBottom = Area.Zero;
            ulsDesignFlexuralResultNegative.SigmaAs1 = Pressure.Zero;
            ulsDesignFlexuralResultNegative.As2Uls = Area.Zero;
            ulsDesignFlexuralResultNegative.AsTop = Area.Zero;
            ulsDesignFlexuralResultNegative.SigmaAs2 = Pressure.Zero;
        }
        else
        {
            slsDesignFlexuralResultPositive.LoadsSection = new LoadsSection();
            slsDesignFlexuralResultPositive.AsTraction = Area.Zero;
            slsDesignFlexuralResultPositive.AsBottom = Area.Zero;
            slsDesignFlexuralResultPositive.SigmaS1 = Pressure.Zero;
            slsDesignFlexuralResultPositive.AsCompression = Area.Zero;
            slsDesignFlexuralResultPositive.AsTop = Area.Zero;
            slsDesignFlexuralResultPositive.SigmaS2 = Pressure.Zero;

            slsDesignFlexuralResultNegative.AsTraction = Area.Zero;
            slsDesignFlexuralResultNegative.AsBottom = Area.Zero;
            slsDesignFlexuralResultNegative.SigmaS1 = Pressure.Zero;
            slsDesignFlexuralResultNegative.AsCompression = Area.Zero;
            slsDesignFlexuralResultNegative.AsTop = Area.Zero;
            slsDesignFlexuralResultNegative.SigmaS2 = Pressure.Zero;
        }

        // The nested initializer Design = { ... } assigns into the Design instance that the new
        // SectionResults already holds rather than replacing it; positive and negative results are
        // passed for calculationSide.
        return new SectionResults
        {
            Design =
            {
                Sls = new SectionDesignResultsSls(calculationSide, slsDesignFlexuralResultPositive, slsDesignFlexuralResultNegative), Uls = new SectionDesignResultsUls(calculationSide, ulsDesignFlexuralResultPositive, ulsDesignFlexuralResultNegative)
            }
        };
    }
}
