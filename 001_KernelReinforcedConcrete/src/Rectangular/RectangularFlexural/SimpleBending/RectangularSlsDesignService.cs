/*
 * Sizes the top and bottom reinforcement of a rectangular reinforced concrete section under
 * bending with axial force at serviceability, so that concrete and steel stresses stay within
 * their allowable limits. CalculateSection resets the working state, takes a first stress check
 * with no steel, and then branches on the compound bending status given to the constructor. Most
 * branches search for areas by stepping AsTop or AsBottom, rerunning the stress check after each
 * change and halving the step whenever the limit is overshot. The mean-stress branches instead
 * solve equilibrium in closed form. Working areas, step sizes, the iteration counter and the
 * latest check are fields shared by all these methods, so each method depends on what earlier ones
 * left in them.
 */
using System;
using KernelReinforcedConcrete.Rectangular.SlsRectangularFlexural;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Checks;
using ScageBusinessLibrary.Results.Design.Sls.Flexural;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.Interfaces;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.SimpleBending;
using ScageBusinessLibrary.Results.Design.Uls.Flexural.MuAnalysis;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.SimpleBending;

/// <summary>
/// Instances hold state: CalculateSection changes AsTop, AsBottom, the step sizes and
/// _currentResults, then reads them back at the end, so two calculations running at once on one
/// instance would share and overwrite these fields.
/// </summary>
public class RectangularSlsDesignService
{
    // Private Fields
    private readonly IConcreteDesign _concreteDesignSls;
    private readonly ISectionCalculationParameters _designParameters;
    private readonly IGeometryAnalysis _geometryAnalysis;
    /// <summary>
    /// Fixed at construction. CalculateSection copies it into _status and the switch picks the
    /// design procedure from it; it is never recomputed from the stresses.
    /// </summary>
    private readonly EnumCompoundBendingStatus _slsFlexuralSectionStatus;
    /// <summary>
    /// Together with the Frequent situation, this triggers the closed-form mean-stress redesign in
    /// the two entirely-compressed branches.
    /// </summary>
    private readonly bool _ensureMeanConcreteStress;
    /// <summary>
    /// Passed unchanged to every stress check; this class does no arithmetic with it.
    /// </summary>
    private readonly Length _distanceBetweenCgdAndBottomLevel;
    private readonly IPolygonSectionGeometry _sectionGeometry;
    private readonly ISteelDesign _steelDesign;
    private readonly EnumBendingSign _bendingSign;
    private readonly bool _steelStressLimited;
    /// <summary>
    /// Smallest area the steel-reduction loops accept, set to 0.1 cm² in InitialValues. A reduction
    /// that would take an area below it is undone and the method returns.
    /// </summary>
    private Area _asAccuracy;
    /// <summary>
    /// Current increments for the bottom and top areas. They start at AsStepIni and are halved each
    /// time a step overshoots a limit, which turns the stepping into a bisection.
    /// </summary>
    private Area _asBottomStep;

    private Area _asTopStep;
    /// <summary>
    /// Allowable concrete stresses for the current SLS situation, set in InitialValues. The maximum
    /// is the target of every concrete search; the mean is used by simple compression and by the
    /// mean-stress redesigns.
    /// </summary>
    private Pressure _concreteAllowableMaxStress;
    private Pressure _concreteAllowableMeanStress;
    /// <summary>
    /// Latest stress check. The void rectify methods report only through this field, so callers
    /// must read it after them rather than reuse the result they passed in.
    /// </summary>
    private ISectionCheckResultsSlsFlexural? _currentResults;
    /// <summary>
    /// Loop counter, reset by each search loop and capped at _numberOfIterations (500). A loop that
    /// reaches the cap keeps the last areas it reached and then rounds them.
    /// </summary>
    private int _iterations;
    private int _numberOfIterations;
    private EnumCompoundBendingStatus
        _status;

    /// <summary>
    /// Allowable steel stresses from the design parameters. The left value is checked against
    /// bottom steel, and against both layers in simple compression; the right value is checked
    /// against top steel.
    /// </summary>
    private Pressure _steelAllowableStressLeftSide;
    private Pressure _steelAllowableStressRigthSide;
    /// <summary>
    /// Tolerance of 0.01 MPa around each allowable stress; a stress within it counts as reached and
    /// ends the search.
    /// </summary>
    private Pressure _stressAccuracy;

    // Public Attributes
    public Area AsBottom { get; private set; }
    /// <summary>
    /// Area of the layer last adjusted as compressed reinforcement, copied from AsTop or AsBottom
    /// by the search loops; zero unless a branch assigns it.
    /// </summary>
    public Area AsCompresion { get; private set; } = Area.Zero;
    public Area AsTop { get; private set; }
    /// <summary>
    /// Area of the layer last adjusted as tension reinforcement. Only the steel-stress searches and
    /// the final rounding of the symmetric search set it.
    /// </summary>
    public Area AsTraction { get; private set; } = Area.Zero;
    /// <summary>
    /// Mrc and Zc stay zero except in the partially compressed branches, where they are copied from
    /// the simple-bending service.
    /// </summary>
    public Torque Mrc { get; private set; } = Torque.Zero;
    public Length Zc { get; private set; } = Length.Zero;

    public RectangularSlsDesignService(ISectionCalculationParameters designParameters,
        IPolygonSectionGeometry sectionGeometry, ISteelDesign steelDesign, EnumBendingSign bendingSign,
        IConcreteDesign concreteDesignSls, bool steelStressLimited, IGeometryAnalysis geometryAnalysis,
        EnumCompoundBendingStatus slsFlexuralSectionStatus, Length distanceBetweenCgdAndBottomLevel)
    {
        _designParameters = designParameters;
        _sectionGeometry = sectionGeometry;
        _steelDesign = steelDesign;
        _bendingSign = bendingSign;
        _concreteDesignSls = concreteDesignSls;
        _steelStressLimited = steelStressLimited;
        _geometryAnalysis = geometryAnalysis;
        _slsFlexuralSectionStatus = slsFlexuralSectionStatus;
        // Read once here, so the flag is fixed for the life of this instance.
        _ensureMeanConcreteStress = _concreteDesignSls.EnsureMeanStress;
        _distanceBetweenCgdAndBottomLevel = distanceBetweenCgdAndBottomLevel;
    }

    // Public methods
    public ISectionDesignResultsSlsFlexural CalculateSection()
    {
        // Must run first: it resets both areas to zero, the steps, the tolerances and the
        // allowable stresses chosen for the SLS situation.
        InitialValues();

        // Stress check of the section with no reinforcement. The entirely-compressed branches
        // start their searches from it; the other branches overwrite it.
        var results = GetSlsCheckCalculationResults();
        _status = _slsFlexuralSectionStatus;

        // FullyTraction, Indefined and any other value fall to default, which keeps the zero-steel
        // check and the zero areas.
        switch (_status)
        {
            case EnumCompoundBendingStatus.FullyCompressed:
                // Simple compression sizes symmetric steel from the mean allowable stress. The
                // identical top-and-bottom search then acts only if that gave non-zero areas and
                // both steel stresses exceed the left-side limit.
                results = CalculateSimpleCompression();
                RectifyOnAsTopAndBotomIdentically(results);
                // The rectify step reports through _currentResults, so the value returned by
                // CalculateSimpleCompression is replaced by the latest check.
                results = _currentResults!;
                SetComplementaryResults(1, 1, Torque.Zero, 0, Length.Zero);
                break;
            case EnumCompoundBendingStatus.PcOnTop:
                // Starts with AsStepIni (50 cm²) of bottom steel only. It tunes the bottom area to
                // the left-side steel limit, then adds top steel until the top concrete stress
                // reaches its maximum. Order matters: the bottom search may quarter AsStepIni,
                // which then sets the first step of the top search.
                results = Calculate_PCOnTop_JustInitialCalculation();
                RectifyOnAsBottomToEnsureSteelAllowableStress(_currentResults!);
                RectifyOnAsTopToEnsureTopConcreteAllowableStress(_currentResults!);

                results = _currentResults!;
                // A separate simple-bending service, built from the same inputs but not from the
                // areas found here, supplies only AlphaS, AlphaSLimite, Mrc, MuCs and Zc.
                var rdss = new RectangulareSlsDesignSimpleBendingService(
                    _designParameters,
                    _sectionGeometry,
                    _steelDesign,
                    _bendingSign,
                    _concreteDesignSls,
                    _steelStressLimited,
                    _geometryAnalysis);
                rdss.Calculate();
                var resultsSlsFlexural = rdss.GetResults();
                SetComplementaryResults(resultsSlsFlexural.AlphaS, resultsSlsFlexural.AlphaSLimite, resultsSlsFlexural.Mrc,
                    resultsSlsFlexural.MuCs, resultsSlsFlexural.Zc);
                break;
            case EnumCompoundBendingStatus.PcOnBottom:
                // Mirror of the PcOnTop branch. Fifty cm² of top steel is tuned to the right-side
                // steel limit, then bottom steel is added until the bottom concrete stress reaches
                // its maximum.
                results = Calculate_PCOnBottom_JustInitialCalculation();
                RectifyOnAsTopToEnsureSteelAllowableStress(_currentResults!);
                RectifyOnAsBottomToEnsureConcreteMaxAllowableStress(_currentResults!);
                results = _currentResults!;

                var rdssService = new RectangulareSlsDesignSimpleBendingService(
                    _designParameters,
                    _sectionGeometry,
                    _steelDesign,
                    _bendingSign,
                    _concreteDesignSls,
                    _steelStressLimited,
                    _geometryAnalysis);
                rdssService.Calculate();
                var resultsSls = rdssService.GetResults();
                SetComplementaryResults(resultsSls.AlphaS, resultsSls.AlphaSLimite, resultsSls.Mrc, resultsSls.MuCs,
                    resultsSls.Zc);
                break;
            case EnumCompoundBendingStatus.EntirelyCompressedOnTop:
                // Up to 50 rounds alternate between adding top steel for the top concrete stress
                // and adding bottom steel for the bottom concrete stress. The loop ends once
                // neither face exceeds the limit plus tolerance.
                for (var i = 0; i < 50; i++)
                {
                    results = Calculate_EntirelyCompressedOnTop(results!);
                    results = RectifyOnAsBottomToEnsureBottomConcreteMaxAllowableStress(results);
                    if (!IsThisConcreteStressGreaterThanLimit(results.ConcreteTopStress) &&
                        !IsThisConcreteStressGreaterThanLimit(results.ConcreteBottomStress))
                        break;
                }

                // In the Frequent situation with mean-stress checking, the iterated areas are
                // replaced by areas computed from an assumed linear concrete stress. That stress
                // has the allowable maximum at the top face and the allowable mean as its average.
                if (_ensureMeanConcreteStress &&
                    _designParameters.SlsSituation == EnumSlsSituation.Frequent)
                    results = RectifyDesignToEnsureMeanConcreteStressFullyCompressedOnTop();

                SetComplementaryResults(1, 1, Torque.Zero, 0, Length.Zero);
                break;
            case EnumCompoundBendingStatus.EntirelyCompressedOnBottom:
                // Adds bottom steel for the bottom concrete stress. The top steel-stress search
                // that follows acts only when AsTop is already positive.
                results = Calculate_EntirelyCompressedOnBottom(results);
                RectifyOnAsTopToEnsureSteelAllowableStress(_currentResults!);
                if (_ensureMeanConcreteStress &&
                    _designParameters.SlsSituation == EnumSlsSituation.Frequent)
                    results = RectifyDesignToEnsureMeanConcreteStressFullyCompressedOnBottom();

                SetComplementaryResults(1, 1, Torque.Zero, 0, Length.Zero);
                break;
            default:
                SetComplementaryResults(0, 1, Torque.Zero, 0, Length.Zero);
                break;
        }

        // results is the last check assigned in the branch; in the default branch it is still the
        // zero-steel check.
        return GetSlsDesignResults(_status, results!);
    }

    /// <summary>
    /// Closed-form design for a section compressed over its full depth with the maximum at the top.
    /// Concrete stress runs linearly from the allowable maximum at the top to 2·mean − max at the
    /// bottom, so its average equals the allowable mean. Example with max 18 MPa and mean 12 MPa:
    /// the bottom stress is 6 MPa, and for h = 0.30 m and b = 1.0 m, fccd = 0.5·(18+6)·0.30·1.0 =
    /// 3.6 MN. Bottom steel comes from moment equilibrium about the top steel line, and top steel
    /// from axial equilibrium.
    /// </summary>
    private ISectionCheckResultsSlsFlexural RectifyDesignToEnsureMeanConcreteStressFullyCompressedOnTop()
    {
        var concreteMaxStressTop = _concreteAllowableMaxStress;
        var concreteMaxStressBottom = 2 * _concreteAllowableMeanStress - _concreteAllowableMaxStress;
        // Depth of the concrete resultant below the top face, taken as the trapezoid centroid
        // h/3·(σtop+2σbot)/(σtop+σbot). With σbot = 2·mean − max this becomes h/3·(4·mean −
        // max)/(2·mean). With 18 and 12 MPa and h = 0.30 m: 0.10·30/24 = 0.125 m.
        var cgd =
            Length.FromMeters(_sectionGeometry.Thickness.Meters / 3 *
                              (4 * _concreteAllowableMeanStress - _concreteAllowableMaxStress) /
                              (2 * _concreteAllowableMeanStress));
        var fccd = Force.FromMeganewtons(0.5 *
                                         (concreteMaxStressTop.Megapascals + concreteMaxStressBottom.Megapascals) *
                                         _sectionGeometry.Thickness.Meters * _sectionGeometry.Width.Meters);
        // Each steel stress is alphaE times a concrete stress scaled linearly from zero at the
        // bottom face to the maximum at the top, evaluated at the bar level. These stresses are
        // not updated from the final areas.
        var sigmaSteelTop = _steelDesign.AlphaE *
                            Pressure.FromMegapascals((_sectionGeometry.Thickness.Meters -
                                                      _designParameters.SteelPositionModule1.Dtop.Meters) /
                                                     _sectionGeometry.Thickness.Meters *
                                                     _concreteAllowableMaxStress.Megapascals); // Aproximadamente
        var sigmaSteelBottom = _steelDesign.AlphaE *
                               Pressure.FromMegapascals(_designParameters.SteelPositionModule1.Dbottom.Meters /
                                                        _sectionGeometry.Thickness.Meters *
                                                        _concreteAllowableMaxStress
                                                            .Megapascals); // Aproximadamente
        // Moment balance about the top steel line, divided by the bottom steel stress and by the
        // lever arm h − dbottom − dtop between the layers; MN/MPa gives m². Taking the ceiling of
        // the value times 10⁶ rounds up to the next whole mm², so 0.0012341 m² becomes 0.001235
        // m².
        var asBottom =
            Area.FromSquareMeters(Math.Ceiling(
                                      (-_designParameters.LoadSection.Sls.MPos.MeganewtonMeters -
                                       fccd.Meganewtons * (cgd.Meters -
                                                           _designParameters.SteelPositionModule1.Dtop.Meters) +
                                       _designParameters.LoadSection.Sls.N.Meganewtons *
                                       (_sectionGeometry.Thickness.Meters / 2.0 -
                                        _designParameters.SteelPositionModule1.Dtop.Meters)) /
                                      sigmaSteelBottom.Megapascals / (_sectionGeometry.Thickness.Meters -
                                                                      _designParameters.SteelPositionModule1.Dbottom
                                                                          .Meters -
                                                                      _designParameters.SteelPositionModule1.Dtop
                                                                          .Meters) * Math.Pow(10, 6)) /
                                  Math.Pow(10, 6));
        // Axial balance: the part of N not carried by the concrete and the bottom steel is given
        // to the top steel, again rounded up to whole mm².
        var asTop =
            Area.FromSquareMeters(Math.Ceiling((_designParameters.LoadSection.Sls.N.Meganewtons -
                                                fccd.Meganewtons - asBottom.SquareMeters *
                                                sigmaSteelBottom.Megapascals) / sigmaSteelTop.Megapascals *
                                               Math.Pow(10, 6)) / Math.Pow(10, 6));
        // Overwrites the iterated areas; the returned check recomputes the stresses from them.
        AsTop = asTop;
        AsBottom = asBottom;
        return GetSlsCheckCalculationResults();
    }

    /// <summary>
    /// Mirror of the top case with the maximum at the bottom face, where the top face gets 2·mean −
    /// max. Top steel comes from moment equilibrium about the bottom steel line using the absolute
    /// negative moment, and bottom steel from axial equilibrium. Unlike the top case, the areas are
    /// not rounded up to whole mm².
    /// </summary>
    private ISectionCheckResultsSlsFlexural RectifyDesignToEnsureMeanConcreteStressFullyCompressedOnBottom()
    {
        var concreteMaxStressTop = 2 * _concreteAllowableMeanStress - _concreteAllowableMaxStress;
        var concreteMaxStressBottom = _concreteAllowableMaxStress;
        // Same expression as the top case. Here it gives the resultant's distance from the bottom
        // face, the face carrying the maximum, which is why it is offset by Dbottom below.
        var cgd =
            Length.FromMeters(_sectionGeometry.Thickness.Meters / 3 *
                              (4 * _concreteAllowableMeanStress - _concreteAllowableMaxStress) /
                              (2 * _concreteAllowableMeanStress));
        var fccd = Force.FromMeganewtons(0.5 *
                                         (concreteMaxStressTop.Megapascals + concreteMaxStressBottom.Megapascals) *
                                         _sectionGeometry.Thickness.Meters * _sectionGeometry.Width.Meters);
        // Scaled linearly from zero at the top face to the maximum at the bottom face.
        var sigmaSteelTop = _steelDesign.AlphaE *
                            Pressure.FromMegapascals(_designParameters.SteelPositionModule1.Dtop.Meters /
                                                     _sectionGeometry.Thickness.Meters *
                                                     _concreteAllowableMaxStress.Megapascals); // Aproximadamente
        var sigmaSteelBottom = _steelDesign.AlphaE *
                               Pressure.FromMegapascals((_sectionGeometry.Thickness.Meters -
                                                         _designParameters.SteelPositionModule1.Dbottom.Meters) /
                                                        _sectionGeometry.Thickness.Meters *
                                                        _concreteAllowableMaxStress
                                                            .Megapascals); // Aproximadamente
        var asTop =
            Area.FromSquareMeters(
                (-Math.Abs(_designParameters.LoadSection.Sls.MNeg.MeganewtonMeters) -
                 fccd.Meganewtons * (cgd.Meters - _designParameters.SteelPositionModule1.Dbottom.Meters) +
                 _designParameters.LoadSection.Sls.N.Meganewtons *
                 (_sectionGeometry.Thickness.Meters / 2.0 - _designParameters.SteelPositionModule1.Dbottom.Meters)) /
                sigmaSteelTop.Megapascals / (_sectionGeometry.Thickness.Meters -
                                             _designParameters.SteelPositionModule1.Dbottom.Meters -
                                             _designParameters.SteelPositionModule1.Dtop.Meters));
        var asBottom =
            Area.FromSquareMeters((_designParameters.LoadSection.Sls.N.Meganewtons - fccd.Meganewtons -
                                   asTop.SquareMeters * sigmaSteelTop.Megapascals) /
                                  sigmaSteelBottom.Megapascals);
        AsTop = asTop;
        AsBottom = asBottom;
        return GetSlsCheckCalculationResults();
    }

    /// <summary>
    /// Runs only when the top concrete stress exceeds limit plus tolerance, and adds top steel
    /// until that stress is within tolerance of the maximum. A step that drops the stress below
    /// limit minus tolerance is undone and the step halved, so the area narrows in: 50 cm², back
    /// off, 25, 12.5, and so on, until 0.01 MPa or 500 iterations.
    /// </summary>
    private ISectionCheckResultsSlsFlexural Calculate_EntirelyCompressedOnTop(
        ISectionCheckResultsSlsFlexural currentResults)
    {
        // The step restarts at AsStepIni on every call, while AsTop keeps what earlier rounds of
        // the outer loop added.
        _asTopStep = AsStepIni;
        _asBottomStep = Area.Zero;
        if (IsThisConcreteStressGreaterThanLimit(currentResults.ConcreteTopStress))
        {
            _iterations = 0;
            while (!IsTheConcreteAllowableStress(currentResults.ConcreteTopStress) && _iterations < _numberOfIterations)
            {
                _iterations += 1;
                AsTop += _asTopStep;
                AsCompresion = AsTop;
                currentResults = GetSlsCheckCalculationResults();
                if (IsThisConcreteStressLessThanLimit(currentResults.ConcreteTopStress) && AsTop > Area.Zero)
                {
                    AsTop -= _asTopStep;
                    AsCompresion = AsTop;
                    _asTopStep /= 2.0;
                }
            }

            // Rounds up to whole mm² (10⁻⁶ m²) and rechecks only if rounding changed the area, so
            // the returned check matches the final AsTop.
            var asi = Math.Ceiling(AsTop.SquareMeters * Math.Pow(10, 6)) / Math.Pow(10, 6);
            if (asi > AsTop.SquareMeters)
            {
                AsTop = Area.FromSquareMeters(asi);
                AsCompresion = AsTop;
                currentResults = GetSlsCheckCalculationResults();
            }
        }

        return currentResults;
    }

    /// <summary>
    /// Same search as the top case, but on AsBottom and the bottom concrete stress. It also stores
    /// the check in _currentResults, which the top steel search that follows reads.
    /// </summary>
    private ISectionCheckResultsSlsFlexural Calculate_EntirelyCompressedOnBottom(
        ISectionCheckResultsSlsFlexural slsFlexuralCheckResults)
    {
        _asTopStep = Area.Zero;
        _asBottomStep = AsStepIni;
        _currentResults = slsFlexuralCheckResults;
        if (IsThisConcreteStressGreaterThanLimit(_currentResults.ConcreteBottomStress))
        {
            _iterations = 0;
            while (!IsTheConcreteAllowableStress(_currentResults.ConcreteBottomStress) &&
                   _iterations < _numberOfIterations)
            {
                _iterations += 1;
                AsBottom += _asBottomStep;
                AsCompresion = AsBottom;
                _currentResults = GetSlsCheckCalculationResults();
                if (IsThisConcreteStressLessThanLimit(_currentResults.ConcreteBottomStress) && AsBottom > Area.Zero)
                {
                    AsBottom -= _asBottomStep;
                    AsCompresion = AsBottom;
                    _asBottomStep /= 2.0;
                }
            }

            // Same mm² rounding; the extra check runs only when the area grew.
            var asf = Math.Ceiling(AsBottom.SquareMeters * Math.Pow(10, 6)) / Math.Pow(10, 6);
            if (asf > AsBottom.SquareMeters)
            {
                AsBottom = Area.FromSquareMeters(asf);
                AsCompresion = AsBottom;
                _currentResults = GetSlsCheckCalculationResults();
            }
        }

        return _currentResults;
    }

    /// <summary>
    /// Sizes steel for pure compression. The concrete carries width·thickness·mean allowable
    /// stress, and any excess of N goes to steel working at alphaE times that stress, split equally
    /// between the faces. Example: b = 1.0 m, h = 0.30 m and mean 12 MPa give 3.6 MN; N = 4.0 MN
    /// leaves 0.4 MN, and with alphaE = 15 the total steel is 0.4/180 = 0.00222 m², or 11.1 cm² per
    /// face.
    /// </summary>
    private ISectionCheckResultsSlsFlexural CalculateSimpleCompression()
    {
        var asTop = Area.Zero;
        var forceMaxAllowableConcrete =
            _sectionGeometry.Width * _sectionGeometry.Thickness * _concreteAllowableMeanStress;
        var n = _designParameters.LoadSection.Sls.N - forceMaxAllowableConcrete;
        // When concrete alone suffices, both areas stay at the zero set by InitialValues.
        if (n.Meganewtons > 0) // There is not enough concrete resistance
        {
            asTop = Area.FromSquareMeters(n.Meganewtons /
                                          (_steelDesign.AlphaE * _concreteAllowableMeanStress
                                              .Megapascals));
            AsTop = asTop / 2;
            AsBottom = asTop / 2;
        }

        // Half the total, which is one face; zero when no steel was needed.
        AsCompresion = asTop / 2;
        _currentResults = GetSlsCheckCalculationResults();
        return _currentResults;
    }

    /// <summary>
    /// Builds a new check service from the current AsTop and AsBottom on every call. Each change to
    /// an area must therefore be followed by a call here before any stress is read; earlier results
    /// describe the old areas.
    /// </summary>
    private ISectionCheckResultsSlsFlexural GetSlsCheckCalculationResults()
    {
        var rcsc = new RectangularCompoundBendingSlsCheckService(_designParameters, _sectionGeometry, _steelDesign,
            AsTop, AsBottom, _distanceBetweenCgdAndBottomLevel);
        return rcsc.GetResults(_bendingSign, EnumCalculationType.Design);
    }

    /// <summary>
    /// Copies the final areas and the last check into the output. Concrete stresses are reported as
    /// absolute values, with the maximum and minimum picked per status.
    /// </summary>
    private ISectionDesignResultsSlsFlexural GetSlsDesignResults(EnumCompoundBendingStatus flexuralSectionStatus,
        ISectionCheckResultsSlsFlexural currentResults)
    {
        var designSlsResults = new SectionDesignResultsSlsFlexural
        {
            LoadsSection = new LoadsSection(_designParameters.LoadSection),
            AsTop = AsTop,
            AsBottom = AsBottom,
            AlphaE = _steelDesign.AlphaE
        };
        // Status values not listed leave both concrete stress fields unassigned here.
        switch (flexuralSectionStatus)
        {
            case EnumCompoundBendingStatus.FullyTraction:
                designSlsResults.SigmaConcreteMax = Pressure.Zero;
                designSlsResults.SigmaConcreteMin = Pressure.Zero;
                break;
            case EnumCompoundBendingStatus.FullyCompressed:
                // Fully compressed: the larger and smaller absolute face stresses, whichever face
                // they are on.
                designSlsResults.SigmaConcreteMax =
                    Pressure.FromMegapascals(Math.Max(Math.Abs(currentResults.ConcreteTopStress.Megapascals),
                        Math.Abs(currentResults.ConcreteBottomStress.Megapascals)));
                designSlsResults.SigmaConcreteMin =
                    Pressure.FromMegapascals(Math.Min(Math.Abs(currentResults.ConcreteTopStress.Megapascals),
                        Math.Abs(currentResults.ConcreteBottomStress.Megapascals)));
                break;
            // Partially compressed: only the compressed face stress is reported, and the minimum
            // is zero.
            case EnumCompoundBendingStatus.PcOnTop:
                designSlsResults.SigmaConcreteMax =
                    Pressure.FromMegapascals(Math.Abs(currentResults.ConcreteTopStress.Megapascals));
                designSlsResults.SigmaConcreteMin = Pressure.Zero;
                break;
            case EnumCompoundBendingStatus.PcOnBottom:
                designSlsResults.SigmaConcreteMax =
                    Pressure.FromMegapascals(Math.Abs(currentResults.ConcreteBottomStress.Megapascals));
                designSlsResults.SigmaConcreteMin = Pressure.Zero;
                break;
            case EnumCompoundBendingStatus.EntirelyCompressedOnTop:
                designSlsResults.SigmaConcreteMax =
                    Pressure.FromMegapascals(Math.Abs(currentResults.ConcreteTopStress.Megapascals));
                designSlsResults.SigmaConcreteMin =
                    Pressure.FromMegapascals(Math.Abs(currentResults.ConcreteBottomStress.Megapascals));
                break;
            case EnumCompoundBendingStatus.EntirelyCompressedOnBottom:
                designSlsResults.SigmaConcreteMax =
                    Pressure.FromMegapascals(Math.Abs(currentResults.ConcreteBottomStress.Megapascals));
                designSlsResults.SigmaConcreteMin =
                    Pressure.FromMegapascals(Math.Abs(currentResults.ConcreteTopStress.Megapascals));
                break;
            case EnumCompoundBendingStatus.Indefined:
                designSlsResults.SigmaConcreteMax = Pressure.Zero;
                designSlsResults.SigmaConcreteMin = Pressure.Zero;
                break;
        }

        // Bottom steel for positive bending, top steel otherwise. It is zero when that layer has
        // no area, so a stress computed for an absent layer is not reported.
        designSlsResults.SigmaS1 = _bendingSign == EnumBendingSign.Positive
            ? AsBottom.SquareMeters != 0
                ? Pressure.FromMegapascals(Math.Abs(currentResults.SteelBottomStress.Megapascals))
                : Pressure.Zero
            : AsTop.SquareMeters != 0
                ? Pressure.FromMegapascals(Math.Abs(currentResults.SteelTopStress.Megapascals))
                : Pressure.Zero;
        // The other layer, with the same zero rule.
        designSlsResults.SigmaS2 = _bendingSign == EnumBendingSign.Positive
            ? AsTop.SquareMeters != 0
                ? Pressure.FromMegapascals(Math.Abs(currentResults.SteelTopStress.Megapascals))
                : Pressure.Zero
            : AsBottom.SquareMeters != 0
                ? Pressure.FromMegapascals(Math.Abs(currentResults.SteelBottomStress.Megapascals))
                : Pressure.Zero;
        // Maps back to the physical top layer: SigmaS2 under positive bending, SigmaS1 otherwise.
        designSlsResults.SigmaSteelTop = _bendingSign == EnumBendingSign.Positive
            ? designSlsResults.SigmaS2
            : designSlsResults.SigmaS1;
        // True only when both layers have non-zero area.
        designSlsResults.As2Needed = AsBottom.SquareCentimeters != 0 && !(AsTop.SquareCentimeters == 0);
        designSlsResults.X = currentResults.CompressedHeightNotCracked;
        designSlsResults.FlexuralSectionStatus = flexuralSectionStatus;
        designSlsResults.AsCompression = AsCompresion;
        designSlsResults.AsTraction = AsTraction;
        // Values stored by SetComplementaryResults in the chosen branch.
        designSlsResults.AlphaS = AlphaS;
        designSlsResults.AlphaSLimite = AlphaSLimite;
        designSlsResults.Mrc = Mrc;
        designSlsResults.MuCs = MuCs;
        designSlsResults.Zc = Zc;
        return designSlsResults;
    }

    /// <summary>
    /// Resets all per-calculation state, so a second CalculateSection call does not start from the
    /// areas or the quartered step of the first. The starting step is 50 cm², the area tolerance
    /// 0.1 cm², the stress tolerance 0.01 MPa and the iteration cap 500.
    /// </summary>
    private void InitialValues()
    {
        _asAccuracy = Area.FromSquareCentimeters(0.1);
        _stressAccuracy = Pressure.FromMegapascals(0.01);
        _asTopStep = Area.Zero;
        _asBottomStep = Area.Zero;
        AsStepIni = Area.FromSquareCentimeters(50);
        AsTop = Area.Zero;
        AsBottom = Area.Zero;
        _iterations = 0;
        _numberOfIterations = 500;
        // Frequent uses the frequent maximum and mean limits. Any other situation uses
        // SlsSigmaMaxAllowedQuasiPermanent for both, so the mean equals the maximum there.
        _concreteAllowableMaxStress = _designParameters.SlsSituation == EnumSlsSituation.Frequent
            ? _concreteDesignSls.SlsSigmaMaxAllowedFrequent
            : _concreteDesignSls.SlsSigmaMaxAllowedQuasiPermanent;
        _concreteAllowableMeanStress = _designParameters.SlsSituation == EnumSlsSituation.Frequent
            ? _concreteDesignSls.SlsSigmaMeanAllowedFrequent
            : _concreteDesignSls.SlsSigmaMaxAllowedQuasiPermanent;
        _steelAllowableStressLeftSide = _designParameters.SlsSigmaLeft;
        _steelAllowableStressRigthSide = _designParameters.SlsSigmaRight;
    }

    /// <summary>
    /// Stores the complementary results. The compressed-over-full-depth branches pass 1, 1, zero, 0
    /// and zero; default passes 0 for AlphaS.
    /// </summary>
    private void SetComplementaryResults(double alphaS, double alphaSLimite, Torque mrc, double muCs, Length zc)
    {
        AlphaS = alphaS;
        AlphaSLimite = alphaSLimite;
        Mrc = mrc;
        MuCs = muCs;
        Zc = zc;
    }

    /// <summary>
    /// Seeds the search with one starting step of top steel (50 cm² after InitialValues) and no
    /// bottom steel, then checks; the step is added to the area already set.
    /// </summary>
    private ISectionCheckResultsSlsFlexural Calculate_PCOnBottom_JustInitialCalculation()
    {
        _asTopStep = AsStepIni;
        _asBottomStep = Area.Zero;
        AsTop += _asTopStep;
        AsBottom += _asBottomStep;
        _currentResults = GetSlsCheckCalculationResults();
        return _currentResults;
    }

    /// <summary>
    /// Same seed on the bottom layer.
    /// </summary>
    private ISectionCheckResultsSlsFlexural Calculate_PCOnTop_JustInitialCalculation()
    {
        _asTopStep = Area.Zero;
        _asBottomStep = AsStepIni;
        AsTop += _asTopStep;
        AsBottom += _asBottomStep;
        _currentResults = GetSlsCheckCalculationResults();
        return _currentResults;
    }

    /// <summary>
    /// Adds bottom steel until the bottom concrete stress is within tolerance of the maximum, with
    /// the same undo-and-halve rule and mm² rounding. It works on and returns the passed results
    /// without touching _currentResults.
    /// </summary>
    private ISectionCheckResultsSlsFlexural RectifyOnAsBottomToEnsureBottomConcreteMaxAllowableStress(
        ISectionCheckResultsSlsFlexural currentResults)
    {
        // Restarts at AsStepIni on each call from the outer loop; AsBottom keeps earlier
        // additions.
        _asBottomStep = AsStepIni;
        if (IsThisConcreteStressGreaterThanLimit(currentResults.ConcreteBottomStress))
        {
            _iterations = 0;
            while (!IsTheConcreteAllowableStress(currentResults.ConcreteBottomStress) &&
                   _iterations < _numberOfIterations)
            {
                _iterations += 1;
                AsBottom += _asBottomStep;
                AsCompresion = AsBottom;
                currentResults = GetSlsCheckCalculationResults();
                if (IsThisConcreteStressLessThanLimit(currentResults.ConcreteBottomStress))
                {
                    AsBottom -= _asBottomStep;
                    AsCompresion = AsBottom;
                    _asBottomStep /= 2.0;
                }
            }

            var asf = Math.Ceiling(AsBottom.SquareMeters * Math.Pow(10, 6)) / Math.Pow(10, 6);
            if (asf > AsBottom.SquareMeters)
            {
                AsBottom = Area.FromSquareMeters(asf);
                AsCompresion = AsBottom;
                currentResults = GetSlsCheckCalculationResults();
            }
        }

        return currentResults;
    }

    /// <summary>
    /// Same bottom-concrete search as above, but it reads and writes _currentResults instead of
    /// returning a value.
    /// </summary>
    private void RectifyOnAsBottomToEnsureConcreteMaxAllowableStress(
        ISectionCheckResultsSlsFlexural slsFlexuralCheckResults)
    {
        _asBottomStep = AsStepIni;
        if (IsThisConcreteStressGreaterThanLimit(slsFlexuralCheckResults.ConcreteBottomStress))
        {
            _iterations = 0;
            // The entry test uses the passed results while the loop reads _currentResults. The
            // caller passes _currentResults, so both start equal.
            while (!IsTheConcreteAllowableStress(_currentResults!.ConcreteBottomStress) &&
                   _iterations < _numberOfIterations)
            {
                _iterations += 1;
                AsBottom += _asBottomStep;
                AsCompresion = AsBottom;
                _currentResults = GetSlsCheckCalculationResults();
                if (IsThisConcreteStressLessThanLimit(_currentResults.ConcreteBottomStress))
                {
                    AsBottom -= _asBottomStep;
                    AsCompresion = AsBottom;
                    _asBottomStep /= 2.0;
                }
            }

            var asf = Math.Ceiling(AsBottom.SquareMeters * Math.Pow(10, 6)) / Math.Pow(10, 6);
            if (asf > AsBottom.SquareMeters)
            {
                AsBottom = Area.FromSquareMeters(asf);
                AsCompresion = AsBottom;
                _currentResults = GetSlsCheckCalculationResults();
            }
        }
    }

    /// <summary>
    /// Top-face counterpart: adds top steel through _currentResults until the top concrete stress
    /// reaches the allowable maximum within tolerance.
    /// </summary>
    private void RectifyOnAsTopToEnsureTopConcreteAllowableStress(
        ISectionCheckResultsSlsFlexural slsFlexuralCheckResults)
    {
        _asTopStep = AsStepIni;
        if (IsThisConcreteStressGreaterThanLimit(slsFlexuralCheckResults.ConcreteTopStress))
        {
            _iterations = 0;
            while (!IsTheConcreteAllowableStress(_currentResults!.ConcreteTopStress) && _iterations < _numberOfIterations)
            {
                _iterations += 1;
                AsTop += _asTopStep;
                AsCompresion = AsTop;
                _currentResults = GetSlsCheckCalculationResults();
                if (IsThisConcreteStressLessThanLimit(_currentResults.ConcreteTopStress))
                {
                    AsTop -= _asTopStep;
                    _asTopStep /= 2.0;
                    AsCompresion = AsTop;
                }
            }

            var asi = Math.Ceiling(AsTop.SquareMeters * Math.Pow(10, 6)) / Math.Pow(10, 6);
            if (asi > AsTop.SquareMeters)
            {
                AsTop = Area.FromSquareMeters(asi);
                AsCompresion = AsTop;
                _currentResults = GetSlsCheckCalculationResults();
            }
        }
    }

    /// <summary>
    /// Tunes bottom steel to the left-side allowable steel stress. If the stress is too high, the
    /// area restarts from zero and grows by bisection; if too low, the area shrinks by quarter-size
    /// steps. Nothing happens when AsBottom is zero or the stress already lies within tolerance.
    /// </summary>
    private void RectifyOnAsBottomToEnsureSteelAllowableStress(
        ISectionCheckResultsSlsFlexural slsFlexuralCheckResults)
    {
        if (AsBottom.SquareMeters > 0 && IsThisSteelStressGreaterThanLimit(slsFlexuralCheckResults.SteelBottomStress,
                EnumSide.Left))
        {
            // The first loop pass always runs, because _currentResults still holds the over-limit
            // stress of the seed area.
            AsBottom = Area.Zero;
            _asBottomStep = AsStepIni;
            _iterations = 0;
            while (!IsTheAllowableSteelStress(_currentResults!.SteelBottomStress, EnumSide.Left) &&
                   _iterations < _numberOfIterations)
            {
                _iterations += 1;
                AsBottom += _asBottomStep;
                AsTraction = AsBottom;
                _currentResults = GetSlsCheckCalculationResults();
                if (IsThisSteelStressLessThanLimit(_currentResults.SteelBottomStress, EnumSide.Left))
                {
                    AsBottom -= _asBottomStep;
                    AsTraction = AsBottom;
                    _asBottomStep /= 2.0;
                }
            }

            var asf = Math.Ceiling(AsBottom.SquareMeters * Math.Pow(10, 6)) / Math.Pow(10, 6);
            if (asf > AsBottom.SquareMeters)
            {
                AsBottom = Area.FromSquareMeters(asf);
                AsTraction = AsBottom;
                _currentResults = GetSlsCheckCalculationResults();
            }
        }
        else if (AsBottom.SquareMeters > 0 &&
                 IsThisSteelStressLessThanLimit(slsFlexuralCheckResults.SteelBottomStress, EnumSide.Left))
        {
            // Quarters AsStepIni itself, not just the local step, so later searches in the same
            // calculation start smaller: 50 cm² becomes 12.5 cm².
            AsStepIni /= 4.0;
            _asBottomStep = AsStepIni;
            _iterations = 0;
            // Stops as soon as either the bottom steel stress or the top concrete stress is within
            // tolerance of its limit.
            while (!IsTheAllowableSteelStress(_currentResults!.SteelBottomStress, EnumSide.Left) &&
                   !IsTheConcreteAllowableStress(_currentResults.ConcreteTopStress) &&
                   _iterations < _numberOfIterations)
            {
                _iterations += 1;
                // If a full step would leave zero or less, the step is halved once before
                // subtracting.
                if (AsBottom - _asBottomStep <= Area.Zero)
                {
                    _asBottomStep /= 2.0;
                }

                AsBottom -= _asBottomStep;
                AsTraction = AsBottom;
                // An area under 0.1 cm² is restored and the method returns at once, skipping the
                // rounding. _currentResults then still matches the restored area.
                if (AsBottom < _asAccuracy)
                {
                    AsBottom += _asBottomStep;
                    AsTraction = AsBottom;
                    return;
                }

                _currentResults = GetSlsCheckCalculationResults();
                // The reduction pushed the steel over its limit, so the step is undone and halved.
                if (IsThisSteelStressGreaterThanLimit(_currentResults.SteelBottomStress, EnumSide.Left))
                {
                    AsBottom += _asBottomStep;
                    AsTraction = AsBottom;
                    _asBottomStep /= 2.0;
                }
            }

            var asf = Math.Ceiling(AsBottom.SquareMeters * Math.Pow(10, 6)) / Math.Pow(10, 6);
            if (asf > AsBottom.SquareMeters)
            {
                AsBottom = Area.FromSquareMeters(asf);
                AsTraction = AsBottom;
                _currentResults = GetSlsCheckCalculationResults();
            }
        }
    }

    /// <summary>
    /// Top-steel counterpart on the right-side limit. The growth branch adds to the existing AsTop
    /// without resetting it. The reduction branch quarters AsStepIni and also undoes a step that
    /// pushes the bottom concrete stress over its maximum.
    /// </summary>
    private void RectifyOnAsTopToEnsureSteelAllowableStress(
        ISectionCheckResultsSlsFlexural slsFlexuralCheckResults)
    {
        if (AsTop > Area.Zero && IsThisSteelStressGreaterThanLimit(slsFlexuralCheckResults.SteelTopStress, EnumSide.Right))
        {
            _asTopStep = AsStepIni;
            _iterations = 0;
            while (!IsTheAllowableSteelStress(_currentResults!.SteelTopStress, EnumSide.Right) &&
                   _iterations < _numberOfIterations)
            {
                _iterations += 1;
                AsTop += _asTopStep;
                AsTraction = AsTop;
                _currentResults = GetSlsCheckCalculationResults();
                // The step is kept while the stress is still over the limit or within tolerance;
                // only a drop below limit minus tolerance is undone and halved.
                if (!IsThisSteelStressLessThanLimit(_currentResults.SteelTopStress, EnumSide.Right))
                    continue;
                AsTop -= _asTopStep;
                AsTraction = AsTop;
                _asTopStep /= 2.0;
            }

            var asi = Math.Ceiling(AsTop.SquareMeters * Math.Pow(10, 6)) / Math.Pow(10, 6);
            if (asi > AsTop.SquareMeters)
            {
                AsTop = Area.FromSquareMeters(asi);
                AsTraction = AsTop;
                _currentResults = GetSlsCheckCalculationResults();
            }
        }
        else if (AsTop > Area.Zero &&
                 IsThisSteelStressLessThanLimit(slsFlexuralCheckResults.SteelTopStress, EnumSide.Right))
        {
            AsStepIni /= 4.0;
            _asTopStep = AsStepIni;
            _iterations = 0;
            while (!IsTheAllowableSteelStress(_currentResults!.SteelTopStress, EnumSide.Right) &&
                   !IsTheConcreteAllowableStress(_currentResults.ConcreteBottomStress) &&
                   _iterations < _numberOfIterations)
            {
                _iterations += 1;
                if (AsTop - _asTopStep <= Area.Zero)
                {
                    _asTopStep /= 2.0;
                }

                AsTop -= _asTopStep;
                AsTraction = AsTop;
                if (AsTop < _asAccuracy)
                {
                    AsTop += _asTopStep;
                    AsTraction = AsTop;
                    return;
                }

                _currentResults = GetSlsCheckCalculationResults();
                // A reduction is undone if either the top steel or the bottom concrete goes over
                // its limit.
                if (IsThisSteelStressGreaterThanLimit(_currentResults.SteelTopStress, EnumSide.Right) ||
                    IsThisConcreteStressGreaterThanLimit(_currentResults.ConcreteBottomStress))
                {
                    AsTop += _asTopStep;
                    AsTraction = AsTop;
                    _asTopStep /= 2.0;
                }
            }

            var asi = Math.Ceiling(AsTop.SquareMeters * Math.Pow(10, 6)) / Math.Pow(10, 6);
            if (asi > AsTop.SquareMeters)
            {
                AsTop = Area.FromSquareMeters(asi);
                AsTraction = AsTop;
                _currentResults = GetSlsCheckCalculationResults();
            }
        }
    }

    // Private methods
    private bool IsTheAllowableSteelStress(Pressure pressure, EnumSide side)
    {
        var design = side == EnumSide.Left ? _steelAllowableStressLeftSide : _steelAllowableStressRigthSide;
        return Math.Abs(Math.Abs(pressure.Megapascals) - design.Megapascals) <
               _stressAccuracy.Megapascals;
    }

    private bool IsTheConcreteAllowableStress(Pressure pressure)
    {
        return Math.Abs(Math.Abs(pressure.Megapascals) - _concreteAllowableMaxStress.Megapascals) <
               _stressAccuracy.Megapascals;
    }

    /// <summary>
    /// The three concrete tests split stresses into over (above limit + tolerance), under (below
    /// limit − tolerance) and reached (within tolerance). With max 18 MPa, 18.02 is over, 17.98
    /// under and 18.005 reached. A difference exactly equal to the tolerance satisfies none of
    /// them.
    /// </summary>
    private bool IsThisConcreteStressGreaterThanLimit(Pressure pressure)
    {
        return Math.Abs(pressure.Megapascals) - _concreteAllowableMaxStress.Megapascals >
               _stressAccuracy.Megapascals;
    }

    private bool IsThisConcreteStressLessThanLimit(Pressure pressure)
    {
        return Math.Abs(pressure.Megapascals) - _concreteAllowableMaxStress.Megapascals <
               -_stressAccuracy.Megapascals;
    }

    /// <summary>
    /// Same three-way split for steel, against the limit of the chosen side.
    /// </summary>
    private bool IsThisSteelStressGreaterThanLimit(Pressure pressure, EnumSide side)
    {
        var design = side == EnumSide.Left ? _steelAllowableStressLeftSide : _steelAllowableStressRigthSide;
        return Math.Abs(pressure.Megapascals) - design.Megapascals >
               _stressAccuracy.Megapascals;
    }

    private bool IsThisSteelStressLessThanLimit(Pressure pressure, EnumSide side)
    {
        var design = side == EnumSide.Left ? _steelAllowableStressLeftSide : _steelAllowableStressRigthSide;
        return Math.Abs(pressure.Megapascals) - design.Megapascals <
               -_stressAccuracy.Megapascals;
    }

    /// <summary>
    /// Grows both areas by equal steps for symmetric compression steel. It acts only when both
    /// areas are positive and both steel stresses exceed the left-side limit plus tolerance. A step
    /// is undone and halved when the bottom stress falls below the limit, or otherwise when the top
    /// stress does. Comparisons inside the loop are strict against the limit, without the
    /// tolerance.
    /// </summary>
    private void RectifyOnAsTopAndBotomIdentically(ISectionCheckResultsSlsFlexural slsCheckResults)
    {
        _asTopStep = AsStepIni;
        _asBottomStep = AsStepIni;
        _iterations = 0;
        if (AsBottom.SquareCentimeters > 0)
        {
            if (AsTop.SquareCentimeters > 0)
            {
                var s = slsCheckResults.SteelBottomStress;
                // Both layers are compared with the left-side limit.
                if (Math.Abs(s.Megapascals) - _steelAllowableStressLeftSide.Megapascals > _stressAccuracy.Megapascals)
                {
                    s = slsCheckResults.SteelTopStress;
                    if (Math.Abs(s.Megapascals) - _steelAllowableStressLeftSide.Megapascals >
                        _stressAccuracy.Megapascals)
                    {
                        // This loop is capped at the usual iteration count. Otherwise it ends
                        // only when the bottom steel stress comes within the tolerance of the limit.
                        do
                        {
                            _iterations += 1;
                            AsTop += _asTopStep;
                            AsBottom += _asBottomStep;
                            AsCompresion = AsTop;
                            _currentResults = GetSlsCheckCalculationResults();
                            s = _currentResults.SteelBottomStress;
                            if (!(Math.Abs(s.Megapascals) < _steelAllowableStressLeftSide.Megapascals))
                            {
                                s = _currentResults.SteelTopStress;
                                if (Math.Abs(s.Megapascals) < _steelAllowableStressLeftSide.Megapascals)
                                {
                                    AsTop -= _asTopStep;
                                    AsBottom -= _asBottomStep;
                                    _asTopStep /= 2.0;
                                    _asBottomStep /= 2.0;
                                    AsCompresion = AsTop;
                                }
                            }
                            else
                            {
                                AsTop -= _asTopStep;
                                AsBottom -= _asBottomStep;
                                _asTopStep /= 2.0;
                                _asBottomStep /= 2.0;
                                AsCompresion = AsTop;
                            }

                            // Rereads the bottom stress from the latest check, since s may hold
                            // the top stress after the branch above.
                            s = _currentResults.SteelBottomStress;
                        } while (Math.Abs(Math.Abs(s.Megapascals) - _steelAllowableStressLeftSide.Megapascals) >
                                 _stressAccuracy.Megapascals && _iterations < _numberOfIterations);

                        // Rounds both areas up to whole mm² and rechecks once if either changed.
                        // AsTraction is assigned only here in this method.
                        var asf = Math.Ceiling(AsBottom.SquareMeters * Math.Pow(10, 6)) / Math.Pow(10, 6);
                        var asi = Math.Ceiling(AsTop.SquareMeters * Math.Pow(10, 6)) / Math.Pow(10, 6);
                        if (asi > AsTop.SquareMeters || asf > AsBottom.SquareMeters)
                        {
                            AsTop = Area.FromSquareMeters(asi);
                            AsBottom = Area.FromSquareMeters(asf);
                            AsCompresion = AsTop;
                            AsTraction = AsBottom;
                            _currentResults = GetSlsCheckCalculationResults();
                        }
                    }
                }
            }
        }
    }

    // Public Properties
    public double AlphaS { get; private set; }
    public double AlphaSLimite { get; private set; }
    /// <summary>
    /// Starting step, 50 cm² after InitialValues; each reduction branch of the steel searches
    /// divides it by four.
    /// </summary>
    public Area AsStepIni { get; private set; }
    public double MuCs { get; private set; }
}
