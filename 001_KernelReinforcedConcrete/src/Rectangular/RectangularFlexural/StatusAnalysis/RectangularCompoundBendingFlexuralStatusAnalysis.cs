/*
 * Classifies how a rectangular section behaves under an axial force combined with bending, for one
 * requested bending sign and one combination (ULS or SLS). GetCompoundBendingStatus runs a
 * one-side analysis for both signs, copies the requested side's moments and eccentricities into
 * this object's properties, and classifies the sides through GetSideStatus. The private checks
 * read those properties and AxialLoad as shared state, so their answers depend on what
 * GetCompoundBendingStatus last stored. A side with no moment is classed by the sign of the axial
 * force alone, and becomes Unexplored when the other sign carries a moment.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using ScageBusinessLibrary.CalcParameters;
using UnitsNet;

namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.StatusAnalysis;

public class RectangularCompoundBendingFlexuralStatusAnalysis
{
    private readonly ISectionCalculationParameters _designParameters;
    private readonly IPolygonSectionGeometry _sectionGeometry;
    public IConcreteDesign ConcreteDesignUls { get; }
    public IConcreteDesign ConcreteDesignSls { get; }
    /// <summary>
    /// Distance from the section's centre of gravity to the bottom fibre. It shifts eccentricities
    /// into coordinates measured from mid-thickness.
    /// </summary>
    private Length DistanceBetweenCgdAndBottomLevel { get; }

    public RectangularCompoundBendingFlexuralStatusAnalysis(ISectionCalculationParameters designParameters,
        IPolygonSectionGeometry sectionGeometry,
        IConcreteDesign concreteDesignUls,
        IConcreteDesign concreteDesignSls,
        Length distanceBetweenCgdAndBottomLevel)
    {
        _designParameters = designParameters;
        _sectionGeometry = sectionGeometry;
        ConcreteDesignUls = concreteDesignUls;
        ConcreteDesignSls = concreteDesignSls;
        DistanceBetweenCgdAndBottomLevel = distanceBetweenCgdAndBottomLevel;
    }

    public EnumCompoundBendingStatus GetCompoundBendingStatus(EnumBendingSign bendingSign, EnumSlsUls combination)
    {
        // Must be set before GetSideStatus runs, because its zero-moment branch reads this
        // property rather than the side's own axial load.
        AxialLoad = GetAxialLoad(combination);
        var positiveAnalyser =
            new RectangularCompoundBendingStatusAnalysisOnOneSide(EnumBendingSign.Positive, combination,
                _designParameters, _sectionGeometry, DistanceBetweenCgdAndBottomLevel);
        var positiveSide = positiveAnalyser.GetResults();

        var negativeAnalyser =
            new RectangularCompoundBendingStatusAnalysisOnOneSide(EnumBendingSign.Negative, combination,
                _designParameters, _sectionGeometry, DistanceBetweenCgdAndBottomLevel);
        var negativeSide = negativeAnalyser.GetResults();

        // Both sides are computed, because the final status of the requested side depends on
        // whether the opposite side carries a moment.
        var analysedSide = bendingSign is EnumBendingSign.Positive ? positiveSide : negativeSide;

        // These copies feed IsFullyCompressedSls, IsFullyOnTension and
        // IsEccentricityFromCentreOfGravityInsideSteelSections, which read the properties instead
        // of taking the side as an argument.
        BendingFromCentreOfGravity = analysedSide.BendingFromCentreOfGravity;
        BendingFromTensionSteel = analysedSide.BendingFromTensionSteel;
        EccentricityFromCentreOfGravity = analysedSide.EccentricityFromCentreOfGravity;
        EccentricityFromTensionSteel = analysedSide.EccentricityFromTensionSteel;

        return GetStatusOnOneSide(bendingSign, combination, positiveSide, negativeSide);
    }

    /// <summary>
    /// A side classified as pure Tensile or FullyCompressed, meaning it has zero moment, becomes
    /// Unexplored when the opposite sign carries a moment. The other side's bending then governs.
    /// </summary>
    private EnumCompoundBendingStatus GetStatusOnOneSide(EnumBendingSign bendingSign, EnumSlsUls combination,
        IRectangularCompoundBendingStatusAnalysisResults positiveSide,
        IRectangularCompoundBendingStatusAnalysisResults negativeSide)
    {
        // Both sides are classified with the requested sign, so they use the same steel depths and
        // moment orientation.
        var statusOnPositive = GetSideStatus(bendingSign, positiveSide, combination);
        var statusOnNegative = GetSideStatus(bendingSign, negativeSide, combination);

        // For example, with positive bending, MPos = 0, N > 0 and MNeg = 0.1 MN·m, the positive
        // side is FullyCompressed but is returned as Unexplored.
        if (bendingSign == EnumBendingSign.Positive)
        {
            return statusOnPositive is EnumCompoundBendingStatus.Tensile or EnumCompoundBendingStatus.FullyCompressed &&
                   negativeSide.BendingFromCentreOfGravity.MeganewtonMeters != 0
                ? EnumCompoundBendingStatus.Unexplored
                : statusOnPositive;
        }

        return statusOnNegative is EnumCompoundBendingStatus.Tensile or EnumCompoundBendingStatus.FullyCompressed &&
               positiveSide.BendingFromCentreOfGravity.MeganewtonMeters != 0
            ? EnumCompoundBendingStatus.Unexplored
            : statusOnNegative;
    }

    /// <summary>
    /// The checks run in order and the first match wins: full tension first, then full compression,
    /// then partial compression. A zero moment skips all of them.
    /// </summary>
    private EnumCompoundBendingStatus GetSideStatus(EnumBendingSign bendingSign,
        IRectangularCompoundBendingStatusAnalysisResults side, EnumSlsUls combination)
    {
        EnumCompoundBendingStatus status;
        if (side.BendingFromCentreOfGravity.MeganewtonMeters != 0)
        {
            // This test uses the shared properties and the combination's axial load, not the
            // values on the side being classified.
            if (IsFullyOnTension(combination))
                status = EnumCompoundBendingStatus.FullyOnTension;
            else if (combination == EnumSlsUls.Uls ? IsFullyCompressedUls(bendingSign, side) : IsFullyCompressedSls(bendingSign))
                status = bendingSign == EnumBendingSign.Positive ? EnumCompoundBendingStatus.EntirelyCompressedOnTop : EnumCompoundBendingStatus.EntirelyCompressedOnBottom;
            else if (combination == EnumSlsUls.Uls ? IsPartiallyCompressedUls(bendingSign, side) : IsPartiallyOnTensionSls(bendingSign, side))
                status = bendingSign == EnumBendingSign.Positive
                    ? EnumCompoundBendingStatus.PartiallyCompressedBottomFibersAreStretched
                    : EnumCompoundBendingStatus.PartiallyCompressedTopFibersAreStretched;
            else
                status = bendingSign == EnumBendingSign.Positive
                    ? EnumCompoundBendingStatus.PartiallyCompressedBottomFibersAreStretched
                    : EnumCompoundBendingStatus.PartiallyCompressedTopFibersAreStretched;
        }
        else
        {
            // With no moment, N > 0 (compression) gives FullyCompressed, N < 0 gives Tensile and N
            // = 0 gives Unexplored.
            status = AxialLoad.Meganewtons == 0
                ? EnumCompoundBendingStatus.Unexplored
                : AxialLoad.Meganewtons > 0
                    ? EnumCompoundBendingStatus.FullyCompressed
                    : EnumCompoundBendingStatus.Tensile;
        }

        return status;
    }

    /// <summary>
    /// Checks (h − dBottom − dTop)·N − M against (0.337 − 0.81·dTop/h)·b·h²·fcu. For negative
    /// bending, top and bottom covers swap places. With b = 1, h = 0.2, both covers 0.03, N = 1 MN,
    /// M = 0.05 MN·m and fcu = 17 MPa, the left side is 0.09 and the right side is 0.1465, so the
    /// result is true.
    /// </summary>
    private bool IsPartiallyCompressedUls(EnumBendingSign bendingSign,
        IRectangularCompoundBendingStatusAnalysisResults side)
    {
        var b = _sectionGeometry.Width.Meters;
        var h = _sectionGeometry.Thickness.Meters;
        var dBottom = bendingSign == EnumBendingSign.Positive
            ? _designParameters.SteelPositionModule1.Dbottom.Meters
            : _designParameters.SteelPositionModule1.Dtop.Meters;
        var dTop = bendingSign == EnumBendingSign.Positive
            ? _designParameters.SteelPositionModule1.Dtop.Meters
            : _designParameters.SteelPositionModule1.Dbottom.Meters;
        var hMinD = h - dBottom;
        var normalForce = side.AxialLoad.Meganewtons;
        // As in IsFullyCompressedUls, the moment is negated for negative bending here.
        var bendingMoment = bendingSign == EnumBendingSign.Positive ? side.BendingFromTensionSteel.MeganewtonMeters : -side.BendingFromTensionSteel.MeganewtonMeters;
        var fcu = ConcreteDesignUls.GetFcu(_designParameters.UlsSituation).Megapascals;

        // This is the exact complement of the test in IsFullyCompressedUls (≤ here, > there), so
        // at ULS one of the two always holds.
        return (hMinD - dTop) * normalForce - bendingMoment <=
               (0.337 - 0.81 * dTop / h) * b * Math.Pow(h, 2) * fcu;
    }

    /// <summary>
    /// When the axial force is compression or zero, the service moment about the tension steel is
    /// checked against MserLim. Under tension, the section counts as partially stretched when the
    /// eccentricity lies outside the band between the steel layers.
    /// </summary>
    private bool IsPartiallyOnTensionSls(EnumBendingSign bendingSign,
        IRectangularCompoundBendingStatusAnalysisResults side)
    {
        if (side.AxialLoad.Meganewtons >= 0)
        {
            // Mser and MserLim are stored as a side effect, so they hold the values of the latest
            // SLS check that reached this branch.
            Mser = side.BendingFromTensionSteel;
            MserLim = GetMserLim(bendingSign);
            return Math.Abs(Mser.MeganewtonMeters) <= MserLim.MeganewtonMeters;
        }
        return !IsEccentricityFromCentreOfGravityInsideSteelSections();
    }

    /// <summary>
    /// Puts the eccentricity into coordinates measured from mid-thickness and tests whether it lies
    /// between the bottom steel (inclusive) and the top steel (exclusive). For example, h = 0.2, a
    /// distance of 0.1 and e0 = 0.02 give 0.02, inside the band from -0.07 to 0.07 for covers of
    /// 0.03.
    /// </summary>
    private bool IsEccentricityFromCentreOfGravityInsideSteelSections()
    {
        var h = _sectionGeometry.Thickness;
        var e0Tilde = DistanceBetweenCgdAndBottomLevel - (h / 2) + EccentricityFromCentreOfGravity;
        var dBottom = _designParameters.SteelPositionModule1.Dbottom;
        Length hMinDBottom = -h / 2 + dBottom;
        var dTop = _designParameters.SteelPositionModule1.Dtop;
        Length hMinDTop = h / 2 - dTop;
        return hMinDBottom <= e0Tilde && e0Tilde < hMinDTop;
    }

    /// <summary>
    /// Full compression at SLS means the moment about the tension steel exceeds a limit built from
    /// the allowed concrete stress of the chosen SLS situation.
    /// </summary>
    private bool IsFullyCompressedSls(EnumBendingSign bendingSign)
    {
        var b = _sectionGeometry.Width;
        var h = _sectionGeometry.Thickness;
        var d = bendingSign == EnumBendingSign.Positive
            ? _designParameters.SteelPositionModule1.Dbottom
            : _designParameters.SteelPositionModule1.Dtop;
        Length hMinD = h - d;
        var sigma = _designParameters.SlsSituation == EnumSlsSituation.Frequent
            ? ConcreteDesignSls.SlsSigmaMaxAllowedFrequent.Megapascals
            : ConcreteDesignSls.SlsSigmaMaxAllowedQuasiPermanent.Megapascals;
        // For example, b = 1, h = 0.2, d = 0.03 (so h − d = 0.17) and σ = 15 MPa give 0.5882 ·
        // 0.6078 · 0.4335 ≈ 0.155 MN·m.
        var mserLim = Torque.FromMeganewtonMeters(0.5 * h.Meters / hMinD.Meters *
                                                  (1 - h.Meters / 3 / hMinD.Meters) * b.Meters * Math.Pow(hMinD.Meters, 2) * sigma);
        // Reads the BendingFromTensionSteel property, which holds the requested side's moment, not
        // the side being classified.
        return Math.Abs(BendingFromTensionSteel.MeganewtonMeters) > mserLim.MeganewtonMeters;
    }

    /// <summary>
    /// Same quantities as IsPartiallyCompressedUls, with the negative-bending moment negated so
    /// that both signs are compared on one convention.
    /// </summary>
    private bool IsFullyCompressedUls(EnumBendingSign bendingSign,
        IRectangularCompoundBendingStatusAnalysisResults side)
    {
        var b = _sectionGeometry.Width.Meters;
        var h = _sectionGeometry.Thickness.Meters;
        var dBottom = bendingSign == EnumBendingSign.Positive
            ? _designParameters.SteelPositionModule1.Dbottom.Meters
            : _designParameters.SteelPositionModule1.Dtop.Meters;
        var dTop = bendingSign == EnumBendingSign.Positive
            ? _designParameters.SteelPositionModule1.Dtop.Meters
            : _designParameters.SteelPositionModule1.Dbottom.Meters;
        var hMinD = h - dBottom;
        var normalForce = side.AxialLoad.Meganewtons;
        var bendingMoment = bendingSign == EnumBendingSign.Positive ? side.BendingFromTensionSteel.MeganewtonMeters : -side.BendingFromTensionSteel.MeganewtonMeters;
        var fcu = ConcreteDesignUls.GetFcu(_designParameters.UlsSituation).Megapascals;

        return (hMinD - dTop) * normalForce - bendingMoment >
               (0.337 - 0.81 * dTop / h) * b * Math.Pow(h, 2) * fcu;
    }
    
    /// <summary>
    /// Full tension needs N &lt; 0 and an eccentricity inside the steel band, so the resultant
    /// stays between the two layers. This repeats
    /// IsEccentricityFromCentreOfGravityInsideSteelSections with a sign test added.
    /// </summary>
    private bool IsFullyOnTension(EnumSlsUls combination)
    {
        var normalForce = GetAxialLoad(combination);
        var h = _sectionGeometry.Thickness;
        var e0Tilde = DistanceBetweenCgdAndBottomLevel - (h / 2) + EccentricityFromCentreOfGravity;
        var dBottom = _designParameters.SteelPositionModule1.Dbottom;
        Length hMinDBottom = -h / 2 + dBottom;
        var dTop = _designParameters.SteelPositionModule1.Dtop;
        Length hMinDTop = h / 2 - dTop;
        return normalForce.Meganewtons < 0 && (hMinDBottom <= e0Tilde && e0Tilde < hMinDTop);
    }
    
    /// <summary>
    /// MserLim = b·(h − d)²·σ/3. For example, b = 1, h − d = 0.17 and σ = 15 MPa give 0.1445 MN·m.
    /// For negative bending, d is the top cover.
    /// </summary>
    private Torque GetMserLim(EnumBendingSign bendingSign)
    {
        var h = _sectionGeometry.Thickness;
        var d = bendingSign == EnumBendingSign.Positive
            ? _designParameters.SteelPositionModule1.Dbottom
            : _designParameters.SteelPositionModule1.Dtop;
        Length hMinD = h - d;
        var sigma = _designParameters.SlsSituation == EnumSlsSituation.Frequent
            ? ConcreteDesignSls.SlsSigmaMaxAllowedFrequent.Megapascals
            : ConcreteDesignSls.SlsSigmaMaxAllowedQuasiPermanent.Megapascals;
        return Torque.FromMeganewtonMeters(1 / 3.0 * _sectionGeometry.Width.Meters * Math.Pow(hMinD.Meters, 2) * sigma);
    }
    
    public double MuCu { get; internal set; }
    public double MuBC { get; internal set; }
    /// <summary>
    /// Assigned only in the compression branch of IsPartiallyOnTensionSls. Otherwise it keeps its
    /// previous value.
    /// </summary>
    public Torque Mser { get; internal set; }
    public Torque MserLim { get; internal set; }
    public Length EccentricityFromCentreOfGravity { get; internal set; }
    public Length EccentricityFromTensionSteel { get; internal set; }
    public Force AxialLoad { get; internal set; }
    
    private Force GetAxialLoad(EnumSlsUls combination) => combination == EnumSlsUls.Uls
        ? _designParameters.LoadSection.Uls.N
        : _designParameters.LoadSection.Sls.N;
    public Torque BendingFromCentreOfGravity { get; internal set; }
    public Torque BendingFromTensionSteel { get; internal set; }
}
