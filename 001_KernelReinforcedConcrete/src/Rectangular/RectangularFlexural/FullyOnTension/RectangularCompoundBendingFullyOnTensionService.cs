/*
 * Sizes the two steel layers of a rectangular section that is entirely in tension under combined
 * axial load and bending, for a ULS or SLS combination and a positive or negative bending sign.
 * GetResults takes the eccentricity from the matching status analysis and splits the distance
 * between the layers into two eccentricities. It then sets each layer's steel stress and the axial
 * force, and shares the force between the layers by the lever rule. The intermediate values live
 * in FullyOnTractionResults, which each call replaces, and the areas are then copied into the
 * positive or negative result object according to the bending sign.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Sls;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.SimpleBending;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Results.Design.Shared;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using Math = System.Math;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.StatusAnalysis;

namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.FullyOnTension;

public class RectangularCompoundBendingFullyOnTensionService
{
    /// <summary>
    /// Supplies the cover depths of both layers, the SLS steel stress limits for each side, and the
    /// SLS and ULS loads.
    /// </summary>
    private readonly ISectionCalculationParameters _designParametersInitial;
    private readonly IDesignMaterials _designMaterials;
    /// <summary>
    /// Holds the four precomputed status analyses, from which GetCompoundBendingAnalysis picks one.
    /// </summary>
    private readonly IRectangularCompoundBendingFlexuralStatus _compoundBendingFlexuralStatus;
    private readonly IPolygonSectionGeometry _sectionGeometry;
    /// <summary>
    /// Passed unchanged to the SLS and ULS result containers.
    /// </summary>
    private readonly EnumCalculationSide _calculationSide;

    public RectangularCompoundBendingFullyOnTensionService(
        ISectionCalculationParameters designParametersInitial,
        IDesignMaterials designMaterials,
        IRectangularCompoundBendingFlexuralStatus compoundBendingFlexuralStatus,
        IPolygonSectionGeometry sectionGeometry,
        EnumCalculationSide calculationSide)
    {
        _designParametersInitial = designParametersInitial;
        _designMaterials = designMaterials;
        _compoundBendingFlexuralStatus = compoundBendingFlexuralStatus;
        _sectionGeometry = sectionGeometry;
        _calculationSide = calculationSide;
    }

    /// <summary>
    /// Each GetResults call sets this anew, and it keeps that call's intermediate values
    /// afterwards. It is null until the first call, and the private fill methods use the
    /// null-forgiving operator on it.
    /// </summary>
    public IRectangularCompoundBendingFullyOnTensionResults? FullyOnTractionResults { get; internal set; }

    public ISectionResults GetResults(EnumBendingSign bendingSign, EnumSlsUls combination)
    {
        var result = new SectionResults();
        var compoundBendingFlexuralStatusAnalysis = GetCompoundBendingAnalysis(bendingSign, combination);


        // Must be created before the fill helpers run, because they write straight into it.
        FullyOnTractionResults = new RectangularCompoundBendingFullyOnTensionResults();

        // ea1 is the distance from the axial force to As1, made positive whatever sign the status
        // analysis gives.
        FullyOnTractionResults.EccentricityAs1 =
            Length.FromMeters(Math.Abs(compoundBendingFlexuralStatusAnalysis.EccentricityFromTensionSteel.Meters));
        // ea1 + ea2 equals the thickness minus both covers, which is the lever arm between the
        // layers. For example, thickness 0.25 m, covers of 0.05 m each and ea1 = 0.04 m give ea2 =
        // 0.11 m, so As1 takes 0.11 / 0.15, about 73% of N.
        FullyOnTractionResults.EccentricityAs2 = _sectionGeometry.Thickness -
            _designParametersInitial.SteelPositionModule1.Dbottom
            - _designParametersInitial.SteelPositionModule1.Dtop - FullyOnTractionResults.EccentricityAs1;

        // The stresses and the axial load must be stored before
        // CalculateFullyOnTractionSteelAxialLoad reads them to size As1 and As2.
        FillFullyOnTractionSteelSigmas(combination, bendingSign);
        FillFullyOnTractionSteelAxialLoad(combination);
        CalculateFullyOnTractionSteelAxialLoad(FullyOnTractionResults);

        // Both positive and negative objects are always created. The one this sign does not fill
        // stays default and is still handed to the result containers.
        UlsDesignSectionFlexuralResults ulsDesignSectionFlexuralResults = new();
        UlsDesignSectionFlexuralResults ulsDesignSectionFlexuralResultsNegative = new();

        SectionDesignResultsSlsFlexural sectionDesignResultsSlsFlexural = new();
        SectionDesignResultsSlsFlexural sectionDesignResultsSlsFlexuralNegative = new();
        // Under positive bending As1 is reported as the bottom layer and As2 as the top; under
        // negative bending the roles swap.
        if (bendingSign == EnumBendingSign.Positive)
        {
            if (combination == EnumSlsUls.Uls)
            {
                // In this branch the negative ULS object receives the loads and the status, while
                // the positive object receives the status and all layer values.
                ulsDesignSectionFlexuralResultsNegative.LoadsSection = new LoadsSection(_designParametersInitial
                    .LoadSection);
                ulsDesignSectionFlexuralResultsNegative.CompoundBendingStatus =
                    EnumCompoundBendingStatus.FullyOnTraction_ULS_ComboAccident;
                ulsDesignSectionFlexuralResults.CompoundBendingStatus =
                    EnumCompoundBendingStatus.FullyOnTraction_ULS_ComboAccident;
                ulsDesignSectionFlexuralResults.As1Uls = FullyOnTractionResults.As1;
                ulsDesignSectionFlexuralResults.AsBottom = FullyOnTractionResults.As1;
                ulsDesignSectionFlexuralResults.EpsilonS1 = FullyOnTractionResults.EpsilonS1;
                ulsDesignSectionFlexuralResults.SigmaAs1 = FullyOnTractionResults.SigmaS1;

                ulsDesignSectionFlexuralResults.As2Uls = FullyOnTractionResults.As2;
                ulsDesignSectionFlexuralResults.AsTop = FullyOnTractionResults.As2;
                ulsDesignSectionFlexuralResults.EpsilonS2 = FullyOnTractionResults.EpsilonS2;
                ulsDesignSectionFlexuralResults.SigmaAs2 = FullyOnTractionResults.SigmaS2;
            }
            else
            {
                sectionDesignResultsSlsFlexuralNegative.LoadsSection = new LoadsSection(_designParametersInitial
                    .LoadSection);
                sectionDesignResultsSlsFlexuralNegative.FlexuralSectionStatus =
                    EnumCompoundBendingStatus.FullyOnTraction_SLS;
                sectionDesignResultsSlsFlexural.FlexuralSectionStatus =
                    EnumCompoundBendingStatus.FullyOnTraction_SLS;
                sectionDesignResultsSlsFlexural.AsTop = FullyOnTractionResults.As2;
                sectionDesignResultsSlsFlexural.AsCompression = FullyOnTractionResults.As2;
                sectionDesignResultsSlsFlexural.AsTraction = FullyOnTractionResults.As1;
                sectionDesignResultsSlsFlexural.AsBottom = FullyOnTractionResults.As1;
                sectionDesignResultsSlsFlexural.SigmaS1 = FullyOnTractionResults.SigmaS1;
                sectionDesignResultsSlsFlexural.SigmaSteelTop = FullyOnTractionResults.SigmaS1;
                sectionDesignResultsSlsFlexural.SigmaS2 = FullyOnTractionResults.SigmaS2;
                sectionDesignResultsSlsFlexural.AlphaE = _designMaterials.SteelDesignSls.AlphaE;

                // As2 is flagged as needed only when its rounded area is above zero.
                sectionDesignResultsSlsFlexural.As2Needed = FullyOnTractionResults.As2.SquareMeters > 0;
                // The concrete stresses are reported as zero for this fully tensioned state.
                sectionDesignResultsSlsFlexural.SigmaConcreteMax = Pressure.Zero;
                sectionDesignResultsSlsFlexural.SigmaConcreteMin = Pressure.Zero;
                sectionDesignResultsSlsFlexural.SigmaSteelTop = Pressure.Zero;
            }
        }
        else
        {
            // In this branch only areas, strains and stresses are set; the status and loads stay
            // at their defaults.
            if (combination == EnumSlsUls.Uls)
            {
                ulsDesignSectionFlexuralResultsNegative.As1Uls = FullyOnTractionResults.As1;
                ulsDesignSectionFlexuralResultsNegative.AsTop = FullyOnTractionResults.As1;
                ulsDesignSectionFlexuralResultsNegative.SigmaAs1 = FullyOnTractionResults.SigmaS1;
                ulsDesignSectionFlexuralResultsNegative.EpsilonS1 = FullyOnTractionResults.EpsilonS1;

                ulsDesignSectionFlexuralResultsNegative.As2Uls = FullyOnTractionResults.As2;
                ulsDesignSectionFlexuralResultsNegative.AsBottom = FullyOnTractionResults.As2;
                ulsDesignSectionFlexuralResultsNegative.EpsilonS2 = FullyOnTractionResults.EpsilonS2;
                ulsDesignSectionFlexuralResultsNegative.SigmaAs2 = FullyOnTractionResults.SigmaS2;
            }
            else
            {
                sectionDesignResultsSlsFlexuralNegative.AsTraction = FullyOnTractionResults.As1;
                sectionDesignResultsSlsFlexuralNegative.AsTop = FullyOnTractionResults.As1;
                sectionDesignResultsSlsFlexuralNegative.SigmaS1 = FullyOnTractionResults.SigmaS1;
                sectionDesignResultsSlsFlexuralNegative.AsCompression = FullyOnTractionResults.As2;
                sectionDesignResultsSlsFlexuralNegative.AsBottom = FullyOnTractionResults.As2;
                sectionDesignResultsSlsFlexuralNegative.SigmaS2 = FullyOnTractionResults.SigmaS2;
            }
        }

        // Each container gets both the positive and the negative object, together with the
        // calculation side.
        result.Design.Sls = new SectionDesignResultsSls(_calculationSide, sectionDesignResultsSlsFlexural,
            sectionDesignResultsSlsFlexuralNegative);
        result.Design.Uls = new SectionDesignResultsUls(_calculationSide, ulsDesignSectionFlexuralResults,
            ulsDesignSectionFlexuralResultsNegative);

        return result;
    }

    /// <summary>
    /// Sizes both layers from the values already stored in the results. Passing Left for As1 and
    /// Right for As2 decides which eccentricity each layer is weighted by.
    /// </summary>
    private void CalculateFullyOnTractionSteelAxialLoad(
        IRectangularCompoundBendingFullyOnTensionResults fullyOnTractionResults)
    {
        IRectangularCompoundBendingFullyOnTensionResults f = fullyOnTractionResults;
        fullyOnTractionResults.As1 = GetAsForFullyOnTraction(f.AxialLoad, f.EccentricityAs1, f.EccentricityAs2,
            f.SigmaS1, EnumSide.Left);
        fullyOnTractionResults.As2 = GetAsForFullyOnTraction(f.AxialLoad, f.EccentricityAs1, f.EccentricityAs2,
            f.SigmaS2, EnumSide.Right);
    }

    private Area GetAsForFullyOnTraction(Force axialLoad, Length ea1, Length ea2, Pressure sigma,
        EnumSide steelSide)
    {
        // As1 (Left) is weighted by ea2 and As2 (Right) by ea1, so the layer nearer the force
        // takes the larger share.
        Length eccentricityAs = steelSide == EnumSide.Left ? ea2 : ea1;
        // Lever rule: each layer takes the share of N given by the other layer's eccentricity over
        // the lever arm ea1 + ea2. Values are rounded up to 1e-6 m², e.g. N = 0.5 MN, ea2 = 0.15
        // m, ea1 = 0.05 m, sigma = 435 MPa gives 0.5 * 0.15 / 0.2 / 435 = 8.62e-4, so 863 mm². N is
        // taken without its sign (a tension is negative), so the area is rounded up, not down.
        // Zero sigma, or ea1 + ea2 of zero, divides by zero.
        return Area.FromSquareMeters(Math.Abs(Math.Ceiling(Math.Abs(axialLoad.Meganewtons)
                   * eccentricityAs.Meters
                   / (ea1.Meters + ea2.Meters)
                   / sigma.Megapascals * Math.Pow(10, 6)) / Math.Pow(10, 6)
               )
           );
    }

    /// <summary>
    /// For ULS both layers are set to the strain EpsilonUd and to the stress the ULS steel law
    /// gives at that strain, so they share one stress whatever the sign. For SLS each layer takes a
    /// per-side stress limit instead.
    /// </summary>
    private void FillFullyOnTractionSteelSigmas(EnumSlsUls combination, EnumBendingSign bendingSign)
    {
        if (combination == EnumSlsUls.Uls)
        {
            FullyOnTractionResults!.EpsilonS1 = _designMaterials.SteelDesignUls.EpsilonUd;
            FullyOnTractionResults.SigmaS1 = _designMaterials.SteelDesignUls.Sigma(_designMaterials.SteelDesignUls.EpsilonUd);
            FullyOnTractionResults.EpsilonS2 = _designMaterials.SteelDesignUls.EpsilonUd;
            FullyOnTractionResults.SigmaS2 = _designMaterials.SteelDesignUls.Sigma(_designMaterials.SteelDesignUls.EpsilonUd);
            return;
        }

        // Under positive bending As1 uses the left limit and As2 the right one; under negative
        // bending they swap.
        FullyOnTractionResults!.SigmaS1 = bendingSign == EnumBendingSign.Positive
            ? _designParametersInitial.SlsSigmaLeft
            : _designParametersInitial.SlsSigmaRight;

        FullyOnTractionResults.SigmaS2 = bendingSign == EnumBendingSign.Positive
            ? _designParametersInitial.SlsSigmaRight
            : _designParametersInitial.SlsSigmaLeft;
    }

    /// <summary>
    /// The SLS axial force is used for every combination other than Uls.
    /// </summary>
    private void FillFullyOnTractionSteelAxialLoad(EnumSlsUls combination)
    {
        FullyOnTractionResults!.AxialLoad = combination != EnumSlsUls.Uls
            ? FullyOnTractionResults.AxialLoad = _designParametersInitial.LoadSection.Sls.N
            : FullyOnTractionResults.AxialLoad = _designParametersInitial.LoadSection.Uls.N;
    }

    /// <summary>
    /// Chooses one of the four status analyses by sign and combination. Any sign other than
    /// Positive falls through to the negative analyses.
    /// </summary>
    private RectangularCompoundBendingFlexuralStatusAnalysis GetCompoundBendingAnalysis(EnumBendingSign bendingSign,
        EnumSlsUls combination)
    {
        if (bendingSign == EnumBendingSign.Positive)
        {
            return combination == EnumSlsUls.Uls
                ? _compoundBendingFlexuralStatus.UlsPositiveStatusAnalysis
                : _compoundBendingFlexuralStatus.SlsPositiveStatusAnalysis;
        }

        return combination == EnumSlsUls.Uls
            ? _compoundBendingFlexuralStatus.UlsNegativeStatusAnalysis
            : _compoundBendingFlexuralStatus.SlsNegativeStatusAnalysis;
    }
}
