/*
 * Runs the flexural and shear design of one rectangular or T-shaped section under compound bending
 * and collects the results in one ISectionResults. Calculate designs each requested bending sign
 * twice, once for ULS and once for SLS, through GetFlexuralDesign. GetFlexuralDesign picks a
 * design service from the status that the status object held when it was handed to the
 * constructor. Next, the ULS steel areas, or the user's practical steel when any is given, set the
 * two longitudinal areas and the depth passed to the shear service, which works on an equivalent
 * rectangle. The SLS stress checks and the optional crack check run only when practical steel is
 * given, and Calculate also copies its partial results into public properties.
 */
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.FullyCompressed;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.FullyOnTension;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.NullDesign;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.PartiallyCompressed;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.Shared;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.SimpleTension;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.StatusAnalysis;
using KernelReinforcedConcrete.Rectangular.SlsRectangularFlexural;
using KernelReinforcedConcrete.Shear;
using KernelReinforcedConcrete.SlsCrack;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Shared;
using ScageBusinessLibrary.Results.Design.Sls;
using ScageBusinessLibrary.Results.Design.Sls.Crack.Interfaces;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.Interfaces;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Results.Design.Uls.Shear;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural;

public class RectangularCompoundBendingFlexuralShearDesign
{
    private readonly EnumCompoundBendingStatus _ulsPositiveFlexuralStatus;
    private readonly EnumCompoundBendingStatus _slsPositiveFlexuralStatus;
    private readonly EnumCompoundBendingStatus _ulsNegativeFlexuralStatus;
    private readonly EnumCompoundBendingStatus _slsNegativeFlexuralStatus;

    private readonly ISectionCalculationParameters _designParametersInitial;
    private readonly IPolygonSectionGeometry _sectionGeometry;
    private readonly Length _distanceBetweenCgdAndBottomLevel;
    private readonly IDesignMaterials _designMaterials;
    private readonly IConcreteDesign _concreteDesignUls;
    private readonly ISteelDesign _steelDesignUls;
    private readonly ISteelDesign _steelDesignSls;
    private readonly ICrackOpeningInputParameters _crackOpeningInputParameters;
    /// <summary>
    /// _calculationSide is only passed on to the result objects and services, while
    /// _sidesToBeCalculated decides which signs Calculate actually designs.
    /// </summary>
    private readonly EnumCalculationSide _calculationSide;
    private readonly FlexuralCalculationSidesToBeCalculated _sidesToBeCalculated;
    private readonly IRectangularCompoundBendingFlexuralStatus _compoundBendingFlexuralStatus;

    public ISectionCalculationParameters DesignParametersModified { get; internal set; }
    
    public RectangularCompoundBendingFlexuralShearDesign(EnumCalculationSide calculationSide,
        FlexuralCalculationSidesToBeCalculated sidesToBeCalculated,
        IRectangularCompoundBendingFlexuralStatus compoundBendingFlexuralStatus,
        ISectionCalculationParameters designParameters,
        IPolygonSectionGeometry sectionGeometry,
        IDesignMaterials designMaterials,
        Length distanceBetweenCgdAndBottomLevel)
    {
        _calculationSide = calculationSide;
        _sidesToBeCalculated = sidesToBeCalculated;
        _compoundBendingFlexuralStatus = compoundBendingFlexuralStatus;
        // The four statuses are copied from the status object once, here, so that object must have
        // produced them beforehand. The shown status class leaves each one at None until its
        // GenerateAnalysisAndStatus runs.
        _ulsPositiveFlexuralStatus = compoundBendingFlexuralStatus.UlsFlexuralStatusPositive;
        _slsPositiveFlexuralStatus = compoundBendingFlexuralStatus.SlsFlexuralStatusPositive;
        _ulsNegativeFlexuralStatus = compoundBendingFlexuralStatus.UlsFlexuralStatusNegative;
        _slsNegativeFlexuralStatus = compoundBendingFlexuralStatus.SlsFlexuralStatusNegative;
        _designParametersInitial = designParameters;
        _sectionGeometry = sectionGeometry;
        _distanceBetweenCgdAndBottomLevel = distanceBetweenCgdAndBottomLevel;
        _designMaterials = designMaterials;
        _concreteDesignUls = designMaterials.ConcreteDesignUls;
        _steelDesignUls = designMaterials.SteelDesignUls;
        _steelDesignSls = designMaterials.SteelDesignSls;
        _crackOpeningInputParameters = designParameters.CrackOpeningInputParameters;
    }

    public ISectionResults Calculate()
    {
        var sectionResults = new SectionResults();

        // Each stays null for a sign that is not requested; that null is passed to the result
        // objects and selects the shear branch below.
        ISectionDesignResultsUlsFlexural? ulSectionDesignResultsUlsFlexuralPositive = null;
        ISectionDesignResultsSlsFlexural? ulSectionDesignResultsSlsFlexuralPositive = null;
        ISectionDesignResultsUlsFlexural? ulSectionDesignResultsUlsFlexuralNegative = null;
        ISectionDesignResultsSlsFlexural? ulSectionDesignResultsSlsFlexuralNegative = null;

        if (_sidesToBeCalculated.Positive)
        {
            // GetFlexuralDesign returns a full ISectionResults; only the part for this sign and
            // limit state is kept and the rest is discarded.
            ulSectionDesignResultsUlsFlexuralPositive =
                GetFlexuralDesign(EnumBendingSign.Positive, EnumSlsUls.Uls, _ulsPositiveFlexuralStatus)
                    .Design.Uls.PositiveFlexural;
            ulSectionDesignResultsSlsFlexuralPositive =
                GetFlexuralDesign(EnumBendingSign.Positive, EnumSlsUls.Sls, _slsPositiveFlexuralStatus)
                    .Design.Sls.PositiveFlexural;
        }
        
        
        if (_sidesToBeCalculated.Negative)
        {
            ulSectionDesignResultsUlsFlexuralNegative =
                GetFlexuralDesign(EnumBendingSign.Negative, EnumSlsUls.Uls, _ulsNegativeFlexuralStatus)
                    .Design.Uls.NegativeFlexural;
            ulSectionDesignResultsSlsFlexuralNegative =
                GetFlexuralDesign(EnumBendingSign.Negative, EnumSlsUls.Sls, _slsNegativeFlexuralStatus)
                    .Design.Sls.NegativeFlexural;
        }
        
        // The SLS and ULS result objects are built even when neither side was requested, and then
        // hold two nulls. The same objects are also exposed through SlsDesign and UlsDesign.
        sectionResults.Design.Sls = new SectionDesignResultsSls(_calculationSide, ulSectionDesignResultsSlsFlexuralPositive, 
            ulSectionDesignResultsSlsFlexuralNegative);
        SlsDesign = sectionResults.Design.Sls;
        
        sectionResults.Design.Uls = new SectionDesignResultsUls(_calculationSide, ulSectionDesignResultsUlsFlexuralPositive, 
            ulSectionDesignResultsUlsFlexuralNegative);
        UlsDesign = sectionResults.Design.Uls;
        
        // Computed once and reused both by the shear selection and by the gate on the SLS checks.
        var arePracticalSteelSectionsProvided = 
            ArePracticalSteelSectionsProvided(_designParametersInitial.PracticalSteelSectionsSet);

        Area asShear, asShearMinus;
        // With both signs designed, each face gets one area: the user's section when practical
        // steel is given, otherwise the larger of that face's two ULS areas.
        if (ulSectionDesignResultsUlsFlexuralPositive != null && ulSectionDesignResultsUlsFlexuralNegative != null)
        {
            // leftAsLongitudinalCalculation takes the user's AsRight section or the two top areas,
            // and rightAsLongitudinalCalculation takes the AsLeft section or the two bottom areas.
            // The Area.Zero fallback matters only when the set is null, and then the flag is false
            // and the value is ignored.
            var leftAsLongitudinalCalculation = 
                GetLongitudinalAs(arePracticalSteelSectionsProvided, _designParametersInitial
                        .PracticalSteelSectionsSet?.AsRight.Section ?? Area.Zero,
                    ulSectionDesignResultsUlsFlexuralPositive.AsTop,
                    ulSectionDesignResultsUlsFlexuralNegative.AsTop);
            
            var rightAsLongitudinalCalculation =
                GetLongitudinalAs(arePracticalSteelSectionsProvided, _designParametersInitial
                        .PracticalSteelSectionsSet?.AsLeft.Section ?? Area.Zero,
                    ulSectionDesignResultsUlsFlexuralPositive.AsBottom,
                    ulSectionDesignResultsUlsFlexuralNegative.AsBottom);

            // The larger area becomes asShear and the smaller becomes asShearMinus; on a tie the
            // left value goes to asShear. Example: left 3 cm² and right 5 cm² give asShear 5 cm²
            // and asShearMinus 3 cm².
            asShear = leftAsLongitudinalCalculation < rightAsLongitudinalCalculation
                ? rightAsLongitudinalCalculation
                : leftAsLongitudinalCalculation;
            asShearMinus = leftAsLongitudinalCalculation < rightAsLongitudinalCalculation
                ? leftAsLongitudinalCalculation
                : rightAsLongitudinalCalculation;

            // This test uses <= rather than <, so a tie is measured from Dbottom. Left 3 cm² with
            // right 5 cm², or both at 4 cm², give Thickness minus Dbottom; left 5 cm² with right 3
            // cm² gives Thickness minus Dtop.
            sectionResults.BottomSteelPositionFromTop = leftAsLongitudinalCalculation <= rightAsLongitudinalCalculation
                ? _sectionGeometry.Thickness - _designParametersInitial.SteelPositionModule1.Dbottom
                : _sectionGeometry.Thickness - _designParametersInitial.SteelPositionModule1.Dtop;
        }
        else if (ulSectionDesignResultsUlsFlexuralPositive != null)
        {
            // With positive bending only, the AsLeft or bottom steel carries the shear and the
            // position is measured from Dbottom. PracticalSteelSectionsSet is dereferenced without
            // a null check, which holds because the flag is false whenever the set is null.
            asShear = arePracticalSteelSectionsProvided
                ? _designParametersInitial.PracticalSteelSectionsSet.AsLeft.Section
                : ulSectionDesignResultsUlsFlexuralPositive.AsBottom;
            asShearMinus = arePracticalSteelSectionsProvided
                ? _designParametersInitial.PracticalSteelSectionsSet.AsRight.Section
                : ulSectionDesignResultsUlsFlexuralPositive.AsTop;
            sectionResults.BottomSteelPositionFromTop = _sectionGeometry.Thickness
                                                        - _designParametersInitial.SteelPositionModule1.Dbottom;
        }
        else if (ulSectionDesignResultsUlsFlexuralNegative != null)
        {
            // Negative bending only mirrors the branch above: the AsRight or top steel carries the
            // shear and the position is measured from Dtop.
            asShear = arePracticalSteelSectionsProvided 
                ? _designParametersInitial.PracticalSteelSectionsSet.AsRight.Section
                : ulSectionDesignResultsUlsFlexuralNegative.AsTop;
            asShearMinus = arePracticalSteelSectionsProvided 
                ? _designParametersInitial.PracticalSteelSectionsSet.AsLeft.Section
                : ulSectionDesignResultsUlsFlexuralNegative.AsBottom; 
            
            sectionResults.BottomSteelPositionFromTop = _sectionGeometry.Thickness
                                                        - _designParametersInitial.SteelPositionModule1.Dtop;
        }
        else
        {
            // With no sign designed, the shear service still runs, with zero longitudinal steel
            // and the position measured from Dtop.
            asShear = Area.Zero;
            asShearMinus = Area.Zero;

            sectionResults.BottomSteelPositionFromTop = _sectionGeometry.Thickness
                                                        - _designParametersInitial.SteelPositionModule1.Dtop;
        }

        // The shear service works on a plain rectangle; GetEquivalentRectangularSectionGeometry
        // decides how T-sections and other types map to it.
        var equivalentRectangularSectionGeometry = 
            GetEquivalentRectangularSectionGeometry(_sectionGeometry);
        var ulsShearService = new UlsShearService(asShear,
            asShearMinus,
            sectionResults.BottomSteelPositionFromTop,
            _designParametersInitial,
            equivalentRectangularSectionGeometry,
            _steelDesignUls, _concreteDesignUls);

        // Calculate must run before GetResults, so that the results read below reflect this
        // section's areas and position.
        ulsShearService.Calculate();
        
        sectionResults.Design.Uls.Shear = ulsShearService.GetResults();
        UlsRectangularShearResults = ulsShearService.GetResults();

        // On ne peut lancer que si les données d'entrée des aciers pratiques sont faites
        if (arePracticalSteelSectionsProvided)
        {
            // Each SLS stress check builds its own service for one sign and stores only that
            // sign's result; an unrequested sign leaves its SlsCheck slot untouched.
            if (_sidesToBeCalculated.Positive)
            {
                var rectangularCheckServicesSls = 
                    new RectangularCheckServiceSls(_designParametersInitial, _sectionGeometry, _steelDesignSls, 
                        EnumBendingSign.Positive, _distanceBetweenCgdAndBottomLevel);
            
                sectionResults.SlsCheck.PositiveFlexural = rectangularCheckServicesSls.GetSlsCheckResults();
            }
            
            if (_sidesToBeCalculated.Negative)
            {
                var rectangularCheckServicesSls = 
                    new RectangularCheckServiceSls(_designParametersInitial, _sectionGeometry, _steelDesignSls, 
                        EnumBendingSign.Negative, _distanceBetweenCgdAndBottomLevel);
            
                sectionResults.SlsCheck.NegativeFlexural = rectangularCheckServicesSls.GetSlsCheckResults();
            }
            
            // The crack service receives the equivalent rectangle, half its thickness and zero as
            // its last two arguments. It is constructed even when no crack check is requested.
            var slsCrackService = new SlsCrackService(_designParametersInitial, equivalentRectangularSectionGeometry,
                _designMaterials, _sidesToBeCalculated, _crackOpeningInputParameters, 
                equivalentRectangularSectionGeometry.Thickness / 2, 0);

            // The crack calculation takes both SLS check results, so it must run after them; for
            // an unrequested sign it receives whatever that slot already held. When
            // CrackOpeningRequested is false the crack results are null.
            sectionResults.SlsCheck.CrackResults = _crackOpeningInputParameters.CrackOpeningRequested
                ? slsCrackService.Calculate(sectionResults.SlsCheck.PositiveFlexural,
                    sectionResults.SlsCheck.NegativeFlexural)
                : null;

            // Without practical steel this block is skipped and SlsCrackCheckResults keeps its
            // earlier value, which is null on a fresh object.
            SlsCrackCheckResults = sectionResults.SlsCheck.CrackResults;
        }

        return sectionResults;
    }

    /// <summary>
    /// Returns the user's area when practical steel is given, ignoring both design areas; otherwise
    /// returns the larger of the two, compared in square meters. Example: 4 cm² and 6 cm² give 6
    /// cm².
    /// </summary>
    private Area GetLongitudinalAs(bool arePracticalSteelSectionsProvided, Area asProvidedByUser,
        Area ulsPositiveFlexuralDesignAs, Area ulsNegativeFlexuralDesignAs)
    {
        Area longitudinalAs;

        if (arePracticalSteelSectionsProvided)
        {
            longitudinalAs = asProvidedByUser;
        }
        else
        {
            longitudinalAs = Area.FromSquareMeters(Math.Max(ulsPositiveFlexuralDesignAs.SquareMeters, 
                ulsNegativeFlexuralDesignAs.SquareMeters));
        }

        return longitudinalAs;
    }

    /// <summary>
    /// A rectangular section keeps its thickness and width. A T-section uses H as thickness and Bw
    /// as width, but only if the geometry object implements ITSectionGeometry. Any other section
    /// type, or a T-section that does not implement it, yields a rectangle with zero thickness and
    /// width.
    /// </summary>
    private IRectangularSectionGeometry GetEquivalentRectangularSectionGeometry(IPolygonSectionGeometry sectionGeometry)
    {
        var equivalentHeight = Length.Zero;
        var equivalentWidth = Length.Zero;
        switch (sectionGeometry.GetSectionType())
        {
            case WallSectionType.Rectangular:
                equivalentHeight = sectionGeometry.Thickness;
                equivalentWidth = sectionGeometry.Width;
                break;
            case WallSectionType.TSection:
                if (sectionGeometry is ITSectionGeometry tSectionGeometry)
                {
                    equivalentHeight = tSectionGeometry.H;
                    equivalentWidth = tSectionGeometry.Bw;
                }
                break;
        }

        return new RectangularSectionGeometry
        {
            Thickness = equivalentHeight,
            Width = equivalentWidth
        };
    }

    /// <summary>
    /// True when the set exists and at least one of its two sections is nonzero. Example: AsLeft 0
    /// with AsRight 2 cm² gives true, both at 0 give false, and AsLeft 3 cm² gives true whatever
    /// AsRight holds.
    /// </summary>
    private bool ArePracticalSteelSectionsProvided(ISteelSectionsSet? practicalSteelSectionsSet)
    {
        if (practicalSteelSectionsSet == null) return false;
        if (practicalSteelSectionsSet.AsLeft.Section.SquareCentimeters == 0) 
        {
            return practicalSteelSectionsSet.AsRight.Section.SquareCentimeters != 0;
        }
        return practicalSteelSectionsSet is not null;
    }

    /// <summary>
    /// Maps a status to the design service that handles it and returns that service's whole result.
    /// A new service is built on every call, so the ULS and SLS calls share no state here.
    /// </summary>
    public ISectionResults GetFlexuralDesign(EnumBendingSign bendingSign,
        EnumSlsUls combination, EnumCompoundBendingStatus bendingStatus)
    {
        ISectionResults? flexuralDesign = null;
        switch (bendingStatus)
        {
            // Both partially compressed variants go to the same service. The status value itself
            // is not passed on; the service receives the whole status object instead.
            case EnumCompoundBendingStatus.PartiallyCompressedBottomFibersAreStretched:
            case EnumCompoundBendingStatus.PartiallyCompressedTopFibersAreStretched:
            {
                var rectangularCompoundBendingPartiallyCompressedService =
                    new RectangularCompoundBendingPartiallyCompressedService(_designParametersInitial,
                        _designMaterials, _sectionGeometry, _compoundBendingFlexuralStatus,
                        _distanceBetweenCgdAndBottomLevel);

                flexuralDesign =
                    rectangularCompoundBendingPartiallyCompressedService.GetResults(bendingSign, combination);
                break;
            }
            case EnumCompoundBendingStatus.FullyOnTension:
            {
                var rectangularCompoundBendingFullyOnTensionService =
                    new RectangularCompoundBendingFullyOnTensionService(_designParametersInitial,
                        _designMaterials, _compoundBendingFlexuralStatus, _sectionGeometry, _calculationSide);

                flexuralDesign = rectangularCompoundBendingFullyOnTensionService.GetResults(bendingSign,
                    combination);
                break;
            }
            case EnumCompoundBendingStatus.EntirelyCompressedOnTop:
            // Fully compressed with the compressed fibres on either face: the same design.
            case EnumCompoundBendingStatus.EntirelyCompressedOnBottom:
            {
                var rectangularCompoundBendingFullyCompressedService =
                    new RectangularCompoundBendingFullyCompressedService(_designParametersInitial,
                        _designMaterials, _compoundBendingFlexuralStatus,
                        _sectionGeometry, _distanceBetweenCgdAndBottomLevel);

                flexuralDesign = rectangularCompoundBendingFullyCompressedService.GetResults(bendingSign,
                    combination);
                break;
            }
            // Simple tension is designed without a bending sign; only the combination and the
            // calculation side reach the service.
            case EnumCompoundBendingStatus.Tensile:
            {
                var rectangularCompoundBendingSimpleTensionDesign =
                    new RectangularCompoundBendingSimpleTensionDesign(_designParametersInitial,
                        _designMaterials, _calculationSide);
                
                flexuralDesign = rectangularCompoundBendingSimpleTensionDesign.GetResults(combination);
                break;
            }
            // Designed by the same service as the entirely compressed cases. For ULS only, the
            // returned status is then relabelled CompressionUnderRareCharacteristic; SLS results
            // keep whatever status the service set.
            case EnumCompoundBendingStatus.FullyCompressed:
            {
                var rectangularCompoundBendingFullyCompressedService =
                    new RectangularCompoundBendingFullyCompressedService(_designParametersInitial,
                        _designMaterials, _compoundBendingFlexuralStatus,
                        _sectionGeometry, _distanceBetweenCgdAndBottomLevel);
                
                flexuralDesign = rectangularCompoundBendingFullyCompressedService.GetResults(bendingSign,
                    combination);

                switch (bendingSign)
                {
                    case EnumBendingSign.Positive when combination == EnumSlsUls.Uls:
                        flexuralDesign.Design.Uls.PositiveFlexural.CompoundBendingStatus =
                            EnumCompoundBendingStatus.CompressionUnderRareCharacteristic;
                        break;
                    case EnumBendingSign.Negative when combination == EnumSlsUls.Uls:
                        flexuralDesign.Design.Uls.NegativeFlexural.CompoundBendingStatus =
                            EnumCompoundBendingStatus.CompressionUnderRareCharacteristic;
                        break;
                }
                
                break;
            }
            // None and any unlisted status both return a null design for this combination and
            // side.
            case EnumCompoundBendingStatus.None:
            {
                var rectangularNullDesign = new RectangularNullDesign();
                flexuralDesign = rectangularNullDesign.GetNullDesign(combination, _calculationSide);
                break;
            }
            default:
            {
                var rectangularNullDesign = new RectangularNullDesign();
                flexuralDesign = rectangularNullDesign.GetNullDesign(combination, _calculationSide);
                break;
            }
        }

        return flexuralDesign;
    }
    
    /// <summary>
    /// Calculate fills these four as side effects, and they hold nothing useful before it runs;
    /// SlsCrackCheckResults is set only when practical steel is given.
    /// </summary>
    public ISectionDesignResultsUls UlsDesign { get; set;}
    public ISectionDesignResultsSls SlsDesign { get; set;}
    public ISectionDesignResultsUlsShear UlsRectangularShearResults { get; internal set; }
    public ISectionCheckResultsSlsCrackResults? SlsCrackCheckResults { get; set; }
}
