/*
 * Sizes symmetric steel for a rectangular section whose axial force is tension, for either the ULS
 * or the SLS combination. GetResults chooses the normal force and the steel stress for that
 * combination and derives one total area from them. SetUlsSteelSections or SetSlsSteelSections
 * then gives half of that area to each face, on both the positive and the negative side. The other
 * combination's result objects stay freshly constructed, and all four are wrapped in a
 * SectionResults for the calculation side passed to the constructor.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Shared;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Results.Design.Sls;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.SimpleBending;
using UnitsNet;

namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.SimpleTension;

public class RectangularCompoundBendingSimpleTensionDesign
{
    private readonly ISectionCalculationParameters _designParametersInitial;
    private readonly IDesignMaterials _designMaterials;
    private readonly EnumCalculationSide _calculationSide;
    
    public RectangularCompoundBendingSimpleTensionDesign(ISectionCalculationParameters designParametersInitial,
        IDesignMaterials designMaterials,
        EnumCalculationSide calculationSide)
    {                                                             
        _designParametersInitial = designParametersInitial;
        _designMaterials = designMaterials;
        _calculationSide = calculationSide;
    }

    public ISectionResults GetResults(EnumSlsUls combination)
    {
        // The sign of N is dropped a few lines below, so tension and compression give the same
        // area.
        var normalForce = combination == EnumSlsUls.Uls
            ? _designParametersInitial.LoadSection.Uls.N
            : _designParametersInitial.LoadSection.Sls.N;
        // At ULS the steel works at its design yield strength. At SLS the smaller of the two
        // allowed stresses governs, so both faces are sized to the stricter limit.
        var sigmaS = combination == EnumSlsUls.Uls
            ? _designMaterials.SteelDesignUls.Fyd
            : Pressure.FromMegapascals(Math.Min(_designParametersInitial.SlsSigmaLeft.Megapascals,
                _designParametersInitial.SlsSigmaRight.Megapascals));
        // A = |N| / σ, rounded up to the next 1e-6 m² so the area is never below the need. For
        // example, N = -0.5 MN and σ = 434.78 MPa give 0.00115000 m², scaled to 1150.007, ceiled
        // to 1151, so 0.001151 m².
        var area = Area.FromSquareMeters(Math.Ceiling(Math.Abs(normalForce.Meganewtons) / sigmaS.Megapascals * Math.Pow(10, 6)) / Math.Pow(10 , 6));
        var ulsPositive = new UlsDesignSectionFlexuralResults();
        var ulsNegative = new UlsDesignSectionFlexuralResults();
        var slsPositive = new SectionDesignResultsSlsFlexural();
        var slsNegative = new SectionDesignResultsSlsFlexural();
        // Only the requested combination's results are filled. The others keep their default
        // values but are still placed in the result.
        if(combination == EnumSlsUls.Uls)
            SetUlsSteelSections(ulsPositive, ulsNegative, area, sigmaS);
        else
            SetSlsSteelSections(slsPositive, slsNegative, area, sigmaS);
        // Sls and Uls are assigned inside the object initializer of the Design property, so the
        // constructor's Design object must already exist.
        var results = new SectionResults(){Design = { Sls = new SectionDesignResultsSls(_calculationSide, slsPositive, slsNegative), Uls = new SectionDesignResultsUls(_calculationSide, ulsPositive, ulsNegative) }};
        
        return results;
    }

    /// <summary>
    /// Splits the area evenly between bottom (As1) and top (As2) steel, both stressed to sigmaS.
    /// The loads are copied only onto the positive-side result.
    /// </summary>
    private void SetUlsSteelSections(UlsDesignSectionFlexuralResults ulsPositive,
        UlsDesignSectionFlexuralResults ulsNegative,
        Area area,
        Pressure sigmaS)
    {
        ulsPositive.LoadsSection = new LoadsSection(_designParametersInitial.LoadSection);
        ulsPositive.CompoundBendingStatus = EnumCompoundBendingStatus.Tensile;
        ulsPositive.As1Uls = area / 2;
        ulsPositive.AsBottom = area / 2;
        ulsPositive.SigmaAs1 = sigmaS;
        ulsPositive.As2Uls = area / 2;
        ulsPositive.AsTop = area / 2;
        ulsPositive.SigmaAs2 = sigmaS;
        
        ulsNegative.CompoundBendingStatus = EnumCompoundBendingStatus.Tensile;
        ulsNegative.As1Uls = area / 2;
        ulsNegative.AsBottom = area / 2;
        ulsNegative.SigmaAs1 = sigmaS;
        ulsNegative.As2Uls = area / 2;
        ulsNegative.AsTop = area / 2;
        ulsNegative.SigmaAs2 = sigmaS;
    }

    /// <summary>
    /// Mirrors the ULS split for the SLS results, with half of the area on each face at the same
    /// stress.
    /// </summary>
    private void SetSlsSteelSections(SectionDesignResultsSlsFlexural slsPositive,
        SectionDesignResultsSlsFlexural slsNegative,
        Area area,
        Pressure sigmaS)
    {
        slsPositive.LoadsSection = new LoadsSection(_designParametersInitial.LoadSection);
        slsPositive.FlexuralSectionStatus = EnumCompoundBendingStatus.Tensile;
        slsPositive.AsTraction = area / 2;
        slsPositive.AsBottom = area / 2;
        slsPositive.SigmaS1 = sigmaS;
        slsPositive.AsTraction = area / 2;
        slsPositive.AsTop = area / 2;
        slsPositive.SigmaS2 = sigmaS;
        
        slsNegative.FlexuralSectionStatus = EnumCompoundBendingStatus.Tensile;
        slsNegative.AsTraction = area / 2;
        slsNegative.AsBottom = area / 2;
        slsNegative.SigmaS1 = sigmaS;
        slsNegative.AsTraction = area / 2;
        slsNegative.AsTop = area / 2;
        slsNegative.SigmaS2 = sigmaS;
    }
}
