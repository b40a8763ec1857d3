/*
 * Decides, for each bending sign and for both ULS and SLS, which compound bending status applies
 * to the section, and keeps both the status and the analysis that produced it.
 * GenerateAnalysisAndStatus must be called before the statuses are read. Until then, and for any
 * sign the calculation side excludes, each status stays None and its analysis stays null.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Design.Shared;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.StatusAnalysis;

public class RectangularCompoundBendingFlexuralStatus : IRectangularCompoundBendingFlexuralStatus
{
    private readonly ISectionCalculationParameters _designParameters;
    private readonly IPolygonSectionGeometry _sectionGeometry;

    private readonly IConcreteDesign _concreteDesignUls;
    private readonly IConcreteDesign _concreteDesignSls;
    private readonly EnumCalculationSide _calculationSide;

    /// <summary>
    /// Passed unchanged to every analysis object.
    /// </summary>
    private Length DistanceBetweenCgdAndBottomLevel { get; }

    /// <summary>
    /// Defaults to None, so an unrequested sign still has a defined status; the design dispatch
    /// maps None to a null design.
    /// </summary>
    public EnumCompoundBendingStatus UlsFlexuralStatusPositive { get; private set; } = 
        EnumCompoundBendingStatus.None;
    public EnumCompoundBendingStatus SlsFlexuralStatusPositive { get; private set; } = 
        EnumCompoundBendingStatus.None;
    public EnumCompoundBendingStatus UlsFlexuralStatusNegative { get; private set; } = 
        EnumCompoundBendingStatus.None;
    public EnumCompoundBendingStatus SlsFlexuralStatusNegative { get; private set; } = 
        EnumCompoundBendingStatus.None;

    public RectangularCompoundBendingFlexuralStatus(ISectionCalculationParameters designParameters,
        IPolygonSectionGeometry sectionGeometry,
        IConcreteDesign concreteDesignUls,
        IConcreteDesign concreteDesignSls,
        Length distanceBetweenCgdAndBottomLevel,
        EnumCalculationSide calculationSide)
    {
        _designParameters = designParameters;
        _sectionGeometry = sectionGeometry;

        _concreteDesignUls = concreteDesignUls;
        _concreteDesignSls = concreteDesignSls;
        DistanceBetweenCgdAndBottomLevel = distanceBetweenCgdAndBottomLevel;
        _calculationSide = calculationSide;
    }

    /// <summary>
    /// Each of these stays null until GenerateAnalysisAndStatus covers that sign, and afterwards
    /// exposes the object that produced the matching status.
    /// </summary>
    public RectangularCompoundBendingFlexuralStatusAnalysis? UlsPositiveStatusAnalysis { get; internal set; }
    public RectangularCompoundBendingFlexuralStatusAnalysis? SlsPositiveStatusAnalysis { get; internal set; }
    public RectangularCompoundBendingFlexuralStatusAnalysis? UlsNegativeStatusAnalysis { get; internal set; }
    public RectangularCompoundBendingFlexuralStatusAnalysis? SlsNegativeStatusAnalysis { get; internal set; }

    /// <summary>
    /// Both runs the two blocks, while Positive or Negative runs only one. Each of the four
    /// statuses comes from its own analysis object built with identical arguments; only the sign
    /// and limit state given to GetCompoundBendingStatus differ. Calling the method again rebuilds
    /// the analyses for the covered signs.
    /// </summary>
    public void GenerateAnalysisAndStatus()
    {
        if (_calculationSide is EnumCalculationSide.Positive or EnumCalculationSide.Both)
        {
            UlsPositiveStatusAnalysis =
                new RectangularCompoundBendingFlexuralStatusAnalysis(_designParameters,
                    _sectionGeometry, _concreteDesignUls, _concreteDesignSls, DistanceBetweenCgdAndBottomLevel);
            UlsFlexuralStatusPositive = UlsPositiveStatusAnalysis
                .GetCompoundBendingStatus(EnumBendingSign.Positive, EnumSlsUls.Uls);

            // Both concrete designs go to every analysis object; only the argument passed to
            // GetCompoundBendingStatus tells ULS from SLS.
            SlsPositiveStatusAnalysis =
                new RectangularCompoundBendingFlexuralStatusAnalysis(_designParameters,
                    _sectionGeometry, _concreteDesignUls, _concreteDesignSls, DistanceBetweenCgdAndBottomLevel);
            SlsFlexuralStatusPositive = SlsPositiveStatusAnalysis
                .GetCompoundBendingStatus(EnumBendingSign.Positive, EnumSlsUls.Sls);
        }

        if (_calculationSide is EnumCalculationSide.Negative or EnumCalculationSide.Both)
        {
            UlsNegativeStatusAnalysis =
                new RectangularCompoundBendingFlexuralStatusAnalysis(_designParameters,
                    _sectionGeometry, _concreteDesignUls, _concreteDesignSls, DistanceBetweenCgdAndBottomLevel);
            UlsFlexuralStatusNegative = UlsNegativeStatusAnalysis
                .GetCompoundBendingStatus(EnumBendingSign.Negative, EnumSlsUls.Uls);

            SlsNegativeStatusAnalysis =
                new RectangularCompoundBendingFlexuralStatusAnalysis(_designParameters,
                    _sectionGeometry, _concreteDesignUls, _concreteDesignSls, DistanceBetweenCgdAndBottomLevel);
            SlsFlexuralStatusNegative = SlsNegativeStatusAnalysis
                .GetCompoundBendingStatus(EnumBendingSign.Negative, EnumSlsUls.Sls);
        }
    }
}
