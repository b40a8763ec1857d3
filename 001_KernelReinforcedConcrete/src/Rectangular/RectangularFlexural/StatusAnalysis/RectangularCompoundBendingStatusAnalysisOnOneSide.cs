/*
 * Computes, for one bending sign and one combination, the axial force, the moment about the centre
 * of gravity, the moment carried to the tension steel, and the eccentricity of each moment.
 * GetResults builds these in order, because each later value uses the earlier ones. It returns
 * them and also keeps them in Results.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using ScageBusinessLibrary.CalcParameters;
using UnitsNet;

namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.StatusAnalysis;

public class RectangularCompoundBendingStatusAnalysisOnOneSide
{
    private readonly EnumBendingSign _bendingSign;
    private readonly EnumSlsUls _combination;
    private readonly ISectionCalculationParameters _designParameters;
    private readonly IPolygonSectionGeometry _rectangularSection;
    private readonly Length _distanceBetweenCgdAndBottomLevel;

    public RectangularCompoundBendingStatusAnalysisOnOneSide(EnumBendingSign bendingSign,
        EnumSlsUls combination,
        ISectionCalculationParameters designParameters,
        IPolygonSectionGeometry sectionGeometry,
        Length distanceBetweenCgdAndBottomLevel)
    {
        _bendingSign = bendingSign;
        _combination = combination;
        _designParameters = designParameters;
        _rectangularSection = sectionGeometry;
        _distanceBetweenCgdAndBottomLevel = distanceBetweenCgdAndBottomLevel;
    }

    public IRectangularCompoundBendingStatusAnalysisResults Results { get; internal set; }

    /// <summary>
    /// The order matters: the tension-steel moment needs the axial load and the centre-of-gravity
    /// moment, and each eccentricity needs the moment it divides.
    /// </summary>
    public IRectangularCompoundBendingStatusAnalysisResults GetResults()
    {
        var results = new RectangularCompoundBendingStatusAnalysisResults();
        results.AxialLoad = _combination == EnumSlsUls.Uls
            ? _designParameters.LoadSection.Uls.N
            : _designParameters.LoadSection.Sls.N;
        results.BendingFromCentreOfGravity = GetBendingFromCentreOfGravity(_bendingSign, _combination);
        results.EccentricityFromCentreOfGravity = GetEccentricity(results.BendingFromCentreOfGravity, results.AxialLoad);
        results.BendingFromTensionSteel = GetBendingFromTensionSteel(_bendingSign,
            results.BendingFromCentreOfGravity, results.AxialLoad, _distanceBetweenCgdAndBottomLevel);
        results.EccentricityFromTensionSteel = GetEccentricity(results.BendingFromTensionSteel, results.AxialLoad);

        Results = results;
        return Results;
    }

    /// <summary>
    /// Picks MPos or MNeg of the ULS or SLS load set. The value is used as stored, with no sign
    /// change.
    /// </summary>
    private Torque GetBendingFromCentreOfGravity(EnumBendingSign bendingSign, EnumSlsUls combination)
    {
        return bendingSign is EnumBendingSign.Positive
            ? combination == EnumSlsUls.Uls
                ? _designParameters.LoadSection.Uls.MPos
                : _designParameters.LoadSection.Sls.MPos
            : combination == EnumSlsUls.Uls
                ? _designParameters.LoadSection.Uls.MNeg
                : _designParameters.LoadSection.Sls.MNeg;
    }

    /// <summary>
    /// A zero axial load gives zero eccentricity instead of dividing by zero.
    /// </summary>
    private Length GetEccentricity(Torque bending, Force axialLoad)
    {
        return axialLoad.Kilonewtons == 0 ? Length.Zero : bending / axialLoad;
    }

    private Torque GetBendingFromTensionSteel(EnumBendingSign bendingSign,
        Torque bendingFromCentreOfGravity,
        Force axialLoad,
        Length distanceBetweenCgdAndBottomLevel)
    {
        // Lever arm from the centre of gravity to the tension steel. For positive bending this is
        // the distance to the bottom minus Dbottom, for example 0.1 − 0.03 = 0.07 m. For negative
        // bending it is the negated value built from Dtop.
        Length e0Tilde = bendingSign == EnumBendingSign.Positive
            ? distanceBetweenCgdAndBottomLevel - _designParameters.SteelPositionModule1.Dbottom
            : -(distanceBetweenCgdAndBottomLevel -
                _designParameters.SteelPositionModule1.Dtop);
        // M_steel = M + e·N. For example, M = 0.05 MN·m, e = 0.07 m and N = 0.5 MN give 0.085
        // MN·m.
        return Torque.FromMeganewtonMeters(bendingFromCentreOfGravity.MeganewtonMeters +
                                           e0Tilde.Meters * axialLoad.Meganewtons);
    }
}
