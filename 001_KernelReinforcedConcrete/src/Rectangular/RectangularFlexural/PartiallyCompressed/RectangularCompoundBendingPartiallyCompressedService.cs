/*
 * Designs steel for a partially compressed rectangular section under axial force and bending, for
 * one bending sign and either ULS or SLS. For ULS the moment is moved to the tension steel level
 * (M1) and compared with a limit moment mr built from material strains. At or below mr a
 * single-layer zone 2 design is used, with pivot A or B chosen by muAB. Above it a zone 3 design
 * with compression steel is used. The ULS result is then mapped onto top and bottom faces by sign,
 * while SLS work is delegated to RectangularSlsDesignService, and only the slot for the requested
 * sign is filled.
 */
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.Shared;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.SimpleBending;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.StatusAnalysis;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Shared;
using ScageBusinessLibrary.Results.Design.Sls;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.Interfaces;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Results.Design.Uls.Flexural.MuAnalysis;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using UnitsNet.Units;

namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.PartiallyCompressed;
public class RectangularCompoundBendingPartiallyCompressedService
{
    /// <summary>
    /// Supplies the loads (N, MPos and MNeg for ULS and SLS), the ULS situation used to get fcu and
    /// the steel positions; it is also handed to the SLS service.
    /// </summary>
    public readonly ISectionCalculationParameters DesignParameters;
    private readonly IDesignMaterials _designMaterials;
    public IRectangularCompoundBendingFlexuralStatus CompoundBendingFlexuralStatus { get; }
    private readonly IPolygonSectionGeometry _sectionGeometry;
    /// <summary>
    /// Distance from the section centroid to the bottom face; thickness minus this value is the
    /// centroid depth from the top, used by GetM1 and passed on to the SLS service.
    /// </summary>
    private readonly Length _distanceBetweenCgdAndBottomLevel;

    public RectangularCompoundBendingPartiallyCompressedService(ISectionCalculationParameters designParametersInitial,
        IDesignMaterials designMaterials,
        IPolygonSectionGeometry sectionGeometry,
        IRectangularCompoundBendingFlexuralStatus compoundBendingFlexuralStatus,
        Length distanceBetweenCgdAndBottomLevel)
    {
        DesignParameters = designParametersInitial;
        _designMaterials = designMaterials;
        CompoundBendingFlexuralStatus = compoundBendingFlexuralStatus;
        _sectionGeometry = sectionGeometry;
        _distanceBetweenCgdAndBottomLevel = distanceBetweenCgdAndBottomLevel;
    }

    /// <summary>
    /// The same axial force serves both bending signs; only the combination selects it.
    /// </summary>
    private Force GetN(EnumSlsUls combination)
    {
        return combination is EnumSlsUls.Uls ? DesignParameters.LoadSection.Uls.N : DesignParameters.LoadSection.Sls.N;
    }

    /// <summary>
    /// The sign of the returned moment is discarded in GetM1 and GetMucu, so direction is carried
    /// by bendingSign alone.
    /// </summary>
    private Torque GetM(EnumBendingSign bendingSign, EnumSlsUls combination)
    {
        if (combination is EnumSlsUls.Uls)
            return bendingSign is EnumBendingSign.Positive ? DesignParameters.LoadSection.Uls.MPos : DesignParameters.LoadSection.Uls.MNeg;

        return bendingSign is EnumBendingSign.Positive ? DesignParameters.LoadSection.Sls.MPos : DesignParameters.LoadSection.Sls.MNeg;
    }

    /// <summary>
    /// M1 = |M| + N·(d − yG), where yG = thickness − centroid distance to the bottom. Example: M =
    /// 0.10 MN·m, N = 0.50 MN, d = 0.45 m, thickness 0.50 m and centroid 0.25 m above the bottom
    /// give 0.10 + 0.50·0.20 = 0.20 MN·m; a negative N lowers M1.
    /// </summary>
    private Torque GetM1(Torque m, Force n, Length bottomSteelPositionFromTop, Length distanceBetweenCgdAndBottomLevel)
    {
        return Torque.FromMeganewtonMeters(Math.Abs(m.MeganewtonMeters)
                                         + n.Meganewtons * (bottomSteelPositionFromTop.Meters - (_sectionGeometry.Thickness.Meters - distanceBetweenCgdAndBottomLevel.Meters)));
    }

    /// <summary>
    /// Fills only Uls or only Sls, according to combination, and inside it only the positive or
    /// negative slot; the other slot is null.
    /// </summary>
    public ISectionResults GetResults(EnumBendingSign bendingSign, EnumSlsUls combination)
    {
        FlexuralCalculationSidesToBeCalculated _ = new(bendingSign is EnumBendingSign.Positive, bendingSign is EnumBendingSign.Negative);
        EnumCalculationSide calculationSide = bendingSign == EnumBendingSign.Positive ? EnumCalculationSide.Positive : EnumCalculationSide.Negative;
        SectionResults sectionResults = new();
        // d (BottomSteelPositionFromTop) and d2 (TopSteelPositionFromTop) come from
        // GeometryAnalysis for this sign and serve as the tension and compression steel depths
        // throughout.
        IGeometryAnalysis geometryAnalysis = new GeometryAnalysis(DesignParameters.SteelPositionModule1, _sectionGeometry.Thickness, bendingSign);
        Force n = GetN(combination);
        Torque m = GetM(bendingSign, combination);
        Torque m1 = GetM1(m, n, geometryAnalysis.BottomSteelPositionFromTop, _distanceBetweenCgdAndBottomLevel);
        switch (combination)
        {
            case EnumSlsUls.Uls:
                #region case uls

                ISectionDesignResultsUlsFlexural ulsDesignFlexuralResults;
                // alphaAB uses the ultimate steel strain EpsilonUd, and alphaR uses the yield
                // strain EpsilonE; each mu is the matching reduced moment. Example with EpsilonCu2
                // = 0.0035, EpsilonE = 0.00196 and Lambda = 0.8: alphaR = 0.0035/0.00546 ≈ 0.641,
                // muR ≈ 0.513·(1 − 0.256) ≈ 0.381.
                double alphaAB = GetAlphaAB(_designMaterials.ConcreteDesignUls.EpsilonCu2, _designMaterials.SteelDesignUls.EpsilonUd);
                double muAB = GetMuAB(_designMaterials.ConcreteDesignUls.Lambda, alphaAB);
                Torque mab = GetMAB(muAB, _sectionGeometry.Width, geometryAnalysis.BottomSteelPositionFromTop,
                    _designMaterials.ConcreteDesignUls.GetFcu(DesignParameters.UlsSituation));
                double alphaR = GetAlphaR(_designMaterials.ConcreteDesignUls.EpsilonCu2,
                    _designMaterials.SteelDesignUls.EpsilonE);
                double muR = GetMuR(_designMaterials.ConcreteDesignUls.Lambda, alphaR);
                Torque mr = GetMR(muR, _sectionGeometry.Width, geometryAnalysis.BottomSteelPositionFromTop,
                    _designMaterials.ConcreteDesignUls.GetFcu(DesignParameters.UlsSituation));
                // zar is computed with alphaR through the helper named for AB and is used only as
                // the zone 3 lever arm. An M1 at or below mr leads to zone 2, and a larger M1
                // leads to zone 3.
                Length zar = GetZAB(geometryAnalysis.BottomSteelPositionFromTop, alphaR);

                //desing uls
                if (m1 <= mr)
                    ulsDesignFlexuralResults = GetDesignZone2(geometryAnalysis.BottomSteelPositionFromTop, m1, muAB);
                else
                {
                    // Zone 3 receives mr and zar in its mab and zAB parameters. Afterwards MuCu is
                    // replaced by the reduced moment of |M| itself, not M1, computed in kN units.
                    ulsDesignFlexuralResults = GetDesignZone3(bendingSign, m1, mr, zar,
                        geometryAnalysis.BottomSteelPositionFromTop,
                        geometryAnalysis.TopSteelPositionFromTop);
                    ulsDesignFlexuralResults.MuCu = GetMucu(
                        Torque.FromMeganewtonMeters(Math.Abs(m.MeganewtonMeters)),
                        _sectionGeometry.Width,
                        geometryAnalysis.BottomSteelPositionFromTop);
                }

                // Set after either zone so that both paths report the same boundary values; Mab is
                // the AB moment here even though zone 3 was computed with mr.
                ulsDesignFlexuralResults.AlphaAB = alphaAB;
                ulsDesignFlexuralResults.MuAB = muAB;
                ulsDesignFlexuralResults.Mab = mab;
                ulsDesignFlexuralResults.AlphaR = alphaR;
                ulsDesignFlexuralResults.MuR = muR;

                //risultati calcoli
                ISectionDesignResultsUlsFlexural ulsDesignFlexuralResultsComplete =
                    GetCompletFlexuralResults(bendingSign, ulsDesignFlexuralResults);


                // The completed result goes into the slot matching the sign, and the other slot is
                // left null.
                sectionResults.Design.Uls = bendingSign == EnumBendingSign.Positive ? new SectionDesignResultsUls(calculationSide, ulsDesignFlexuralResultsComplete, null) : new SectionDesignResultsUls(calculationSide, null, ulsDesignFlexuralResultsComplete);
                break;

            #endregion

            case EnumSlsUls.Sls:
                // The SLS status depends only on the sign: positive is treated as compressed on
                // top and negative as compressed on the bottom.
                EnumCompoundBendingStatus bendingStatus = bendingSign == EnumBendingSign.Positive ? EnumCompoundBendingStatus.PcOnTop : EnumCompoundBendingStatus.PcOnBottom;

                // The SLS service reuses the same geometry analysis and centroid distance, so d
                // and d2 agree with the ULS path.
                RectangularSlsDesignService rectangularSlsDesignManagerNormalBending =
                    new(DesignParameters, _sectionGeometry,
                        _designMaterials.SteelDesignSls, bendingSign, _designMaterials.ConcreteDesignSls, true, geometryAnalysis, bendingStatus,
                        _distanceBetweenCgdAndBottomLevel);

                // CalculateSection runs once, for the matching sign only.
                ISectionDesignResultsSlsFlexural resultsPos = bendingSign == EnumBendingSign.Positive ? rectangularSlsDesignManagerNormalBending.CalculateSection() : null;
                ISectionDesignResultsSlsFlexural resultsNeg = bendingSign == EnumBendingSign.Negative ? rectangularSlsDesignManagerNormalBending.CalculateSection() : null;
                sectionResults.Design.Sls = new SectionDesignResultsSls(calculationSide, resultsPos, resultsNeg);

                break;
        }

        return sectionResults;
    }

    /// <summary>
    /// Same ratio as CalculateMuCuZone2 but in kN·m and kN/m², which gives the same dimensionless
    /// value; the caller passes |M|, not M1.
    /// </summary>
    private double GetMucu(Torque m, Length b, Length bottomDistanceFromTop)
    {
        return m.KilonewtonMeters / (b.Meters * Math.Pow(bottomDistanceFromTop.Meters, 2) *
                                     _designMaterials.ConcreteDesignUls
                                         .GetFcu(DesignParameters.UlsSituation)
                                         .KilonewtonsPerSquareMeter);
    }

    /// <summary>
    /// Example: EpsilonCu2 = 0.0035 and EpsilonUd = 0.0225 give alphaAB = 0.0035/0.026 ≈ 0.135;
    /// with Lambda = 0.8, muAB ≈ 0.108·(1 − 0.054) ≈ 0.102.
    /// </summary>
    private double GetAlphaAB(double epsilonCu2, double epsilonUd) { return epsilonCu2 / (epsilonCu2 + epsilonUd); }
    private double GetMuAB(double lambda, double alphaAb) { return lambda * alphaAb * (1 - lambda * alphaAb / 2); }

    /// <summary>
    /// M = mu·b·d²·fcu, in MN·m from metres and MPa; GetMR applies the same formula to muR.
    /// </summary>
    private Torque GetMAB(double muAB, Length width, Length d1, Pressure fcu)
    {
        return Torque.FromMeganewtonMeters(muAB * width.Meters * Math.Pow(d1.Meters, 2) * fcu.Megapascals);
    }

    /// <summary>
    /// z = d·(1 − 0.416·α); example d = 0.45 m with α = 0.641 gives about 0.330 m.
    /// </summary>
    private Length GetZAB(Length d1, double alphaAB) { return Length.FromMeters(d1.Meters * (1 - .416 * alphaAB)); }
    private double GetAlphaR(double epsilonCu2, double epsilonE) { return epsilonCu2 / (epsilonCu2 + epsilonE); }
    private double GetMuR(double lambda, double alphaR) { return lambda * alphaR * (1 - lambda * alphaR / 2); }

    private Torque GetMR(double muR, Length width, Length d1, Pressure fcu)
    {
        return Torque.FromMeganewtonMeters(muR * width.Meters * Math.Pow(d1.Meters, 2) * fcu.Megapascals);
    }

    #region Zone2

    /// <summary>
    /// Single tension layer: As2 is always zero and As2Needed is false; only the pivot and the way
    /// the strains are derived change with muCu.
    /// </summary>
    private ISectionDesignResultsUlsFlexural GetDesignZone2(Length bottomSteelPositionFromTop,
        Torque m1,
        double muAB)
    {
        UlsDesignSectionFlexuralResults result = new()
        {
            LoadsSection = new LoadsSection(DesignParameters.LoadSection),
            CompoundBendingStatus = EnumCompoundBendingStatus.PartialyCompressedRectangularSection
        };

        // muCu cannot exceed muR here, because this path runs only when M1 ≤ mr.
        result.MuCu = CalculateMuCuZone2(m1, _sectionGeometry.Width, bottomSteelPositionFromTop,
            _designMaterials.ConcreteDesignUls.GetFcu(DesignParameters.UlsSituation));
        // The neutral axis depth xu = αu·d follows from αu.
        result.AlphaU = CalculateAlphaUZone2(result.MuCu);
        result.CompressedConcreteHeightReal = result.AlphaU * bottomSteelPositionFromTop;

        // Below muAB the steel sits at EpsilonUd (pivot A) and the concrete strain follows from
        // the linear profile; otherwise the concrete is at EpsilonCu2 (pivot B) and the steel
        // strain follows. The steel stress is Fyd in both cases.
        if (result.MuCu < muAB)
        {
            result.Pivot = EnumPivot.A;
            // Lever arm z = d·(1 − λ·αu/2), using the material Lambda.
            result.Zc = bottomSteelPositionFromTop
                        * (1 - _designMaterials.ConcreteDesignUls.Lambda * result.AlphaU / 2);
            result.EpsilonS1 = _designMaterials.SteelDesignUls.EpsilonUd;
            result.SigmaAs1 = _designMaterials.SteelDesignUls.Fyd;
            result.As1Uls = CalculateAs1Zone2(m1, DesignParameters.LoadSection.Uls.N, result.Zc, result.SigmaAs1);
            result.As2Needed = false;
            result.As2Uls = Area.Zero;
            result.EpsilonS2 = 0;
            result.SigmaAs2 = Pressure.Zero;
            // Concrete strain = αu/(1 − αu)·εs1, by similar triangles between the neutral axis,
            // the top face and the steel.
            result.EpsilonConcreteMax = CalculateEpsilonCZone2(result.EpsilonS1, result.AlphaU);
        }
        else
        {
            result.Pivot = EnumPivot.B;
            result.EpsilonConcreteMax = _designMaterials.ConcreteDesignUls.EpsilonCu2;
            result.Zc = bottomSteelPositionFromTop
                        * (1 - _designMaterials.ConcreteDesignUls.Lambda * result.AlphaU / 2);
            result.EpsilonS1 = CalculateEpsilonS1Zone2(result.EpsilonConcreteMax, result.AlphaU);
            result.SigmaAs1 = _designMaterials.SteelDesignUls.Fyd;
            result.As1Uls = CalculateAs1Zone2(m1, DesignParameters.LoadSection.Uls.N, result.Zc, result.SigmaAs1);
            result.As2Needed = false;
            result.As2Uls = Area.Zero;
            result.EpsilonS2 = 0;
            result.SigmaAs2 = Pressure.Zero;
        }

        return result;
    }

    /// <summary>
    /// αu = 1.25·(1 − √(1 − 2μ)). Example μ = 0.2: √0.6 ≈ 0.775, so αu ≈ 1.25·0.225 ≈ 0.282. Above
    /// μ = 0.5 Math.Sqrt returns NaN.
    /// </summary>
    private double CalculateAlphaUZone2(double muCu) { return 1.25 * (1 - Math.Sqrt(1 - 2 * muCu)); }

    private double CalculateMuCuZone2(Torque m1, Length b, Length d1, Pressure fcu)
    {
        return m1.MeganewtonMeters / (b.Meters * Math.Pow(d1.Meters, 2) * fcu.Megapascals);
    }

    /// <summary>
    /// As1 = (M1/z − N)/σ. Scaling by 10^6, taking the ceiling and scaling back rounds up to whole
    /// mm²; for example 0.0012345 m² becomes 0.001235 m². The result can be negative and is clamped
    /// only in GetCompletFlexuralResults.
    /// </summary>
    private Area CalculateAs1Zone2(Torque m1, Force n, Length zc, Pressure sigmaAs1)
    {
        return Area.FromSquareMeters(Math.Ceiling(
                (m1.MeganewtonMeters / zc.Meters - n.Meganewtons) / sigmaAs1.Megapascals * Math.Pow(10, 6)) /
                                     Math.Pow(10, 6));
    }

    /// <summary>
    /// Inverse of CalculateEpsilonS1Zone2: either strain is derived from the other through αu.
    /// </summary>
    private double CalculateEpsilonCZone2(double epsilonS1, double alphaU) { return alphaU / (1 - alphaU) * epsilonS1; }

    private double CalculateEpsilonS1Zone2(double epsilonC, double alphaU) { return (1 - alphaU) / alphaU * epsilonC; }

    #endregion

    #region Zone3

    /// <summary>
    /// Pivot B with the tension steel at yield strain EpsilonE, and compression steel marked as
    /// needed. A two-layer solution is tried first; a negative As1 switches to a
    /// compression-steel-only solution.
    /// </summary>
    private ISectionDesignResultsUlsFlexural GetDesignZone3(EnumBendingSign bendingSign,
        Torque m1,
        Torque mab,
        Length zAB,
        Length bottomSteelPositionFromTop,
        Length topSteelPositionFromTop)
    {
        UlsDesignSectionFlexuralResults result = new()
        {
            LoadsSection = new LoadsSection(DesignParameters.LoadSection),
            CompoundBendingStatus = EnumCompoundBendingStatus.PartialyCompressedRectangularSection
        };
        Pressure fcu = _designMaterials.ConcreteDesignUls.GetFcu(DesignParameters.UlsSituation);

        result.Pivot = EnumPivot.B;
        result.EpsilonConcreteMax = _designMaterials.ConcreteDesignUls.EpsilonCu2;
        result.EpsilonS1 = _designMaterials.SteelDesignUls.EpsilonE;
        result.SigmaAs1 = _designMaterials.SteelDesignUls.Sigma(result.EpsilonS1);
        // As1 = (mab/zAB − N + (M1 − mab)/(d − d2))/σs1: the first part balances forces at the
        // limit moment, and the second carries the excess moment on the couple between the two
        // steel layers.
        result.As1Uls = CalculateAs1Zone3(DesignParameters.LoadSection.Uls.N,
            m1,
            mab,
            zAB,
            bottomSteelPositionFromTop,
            topSteelPositionFromTop,
            result.SigmaAs1);
        result.As2Needed = true;

        //ipotesi fs1 < fyd
        if (result.As1Uls.SquareMeters < 0)
        {
            // A negative As1 means no tension steel: the tension strain and stress are zeroed, xu
            // is solved directly and As2 takes the axial force the concrete block cannot.
            result.As1Uls = Area.Zero;
            result.EpsilonS1 = 0;
            result.SigmaAs1 = Pressure.Zero;
            result.CompressedConcreteHeightReal = CalculateXuZone3IfThereIsNoAs1(
                topSteelPositionFromTop,
                bottomSteelPositionFromTop,
                DesignParameters.LoadSection.Uls.N,
                m1,
                _sectionGeometry.Width,
                fcu);
            // εs2 = εcu2·(xu − d2)/xu, with 0 returned when xu is zero to avoid dividing by zero.
            result.EpsilonS2 = CalculateEpsilonS2Zone3IfThereIsNoAs1(_designMaterials.ConcreteDesignUls.EpsilonCu2,
                result.CompressedConcreteHeightReal,
                topSteelPositionFromTop);
            result.SigmaAs2 = _designMaterials.SteelDesignUls.Sigma(result.EpsilonS2);
            // In this branch αu is xu over the thickness minus the cover on the tension side for
            // this sign, Dbottom for positive and Dtop for negative.
            Length dAdditional = bendingSign == EnumBendingSign.Positive
                ? DesignParameters.SteelPositionModule1.Dbottom
                : DesignParameters.SteelPositionModule1.Dtop;
            result.AlphaU = result.CompressedConcreteHeightReal / (_sectionGeometry.Thickness - dAdditional);
            result.As2Uls = CalculateAs2Zone3IfThereIsNoAs1(DesignParameters.LoadSection.Uls.N,
                _sectionGeometry.Width,
                result.CompressedConcreteHeightReal,
                fcu,
                result.SigmaAs2);
        }
        else
        {
            // Two-layer case: As2 carries M1 − mab on the d − d2 lever arm. Since εs1 = EpsilonE,
            // αu = εc/(εc + εs1) equals alphaR.
            result.EpsilonS2 = Calculate_EpsilonS2(_designMaterials.ConcreteDesignUls.EpsilonCu2,
                bottomSteelPositionFromTop,
                bottomSteelPositionFromTop + topSteelPositionFromTop);
            result.SigmaAs2 = _designMaterials.SteelDesignUls.Sigma(result.EpsilonS2);
            result.As2Uls = CalculateAs2Zone3(m1, mab, bottomSteelPositionFromTop, topSteelPositionFromTop,
                result.SigmaAs2);
            result.AlphaU = CalculateAlphaUZone3IfThereIsAs1(result.EpsilonS1, result.EpsilonConcreteMax);
            result.CompressedConcreteHeightReal = CalculateXuZone3IfThereIsAs1(result.AlphaU, bottomSteelPositionFromTop);
        }

        return result;
    }

    private Length CalculateXuZone3IfThereIsAs1(double alphaU, Length bottomSteelPositionFromTop)
    {
        return alphaU * bottomSteelPositionFromTop;
    }

    private double CalculateAlphaUZone3IfThereIsAs1(double epsilonS1, double epsilonC) { return epsilonC / (epsilonC + epsilonS1); }

    /// <summary>
    /// Example: M1 − mab = 0.05 MN·m, d − d2 = 0.40 m and σs2 = 400 MPa give 0.125/400 = 0.0003125
    /// m², which rounds up to 0.000313 m².
    /// </summary>
    private Area CalculateAs2Zone3(Torque m1,
        Torque mab,
        Length bottomSteelPositionFromTop,
        Length topSteelPositionFromTop,
        Pressure sigmaAs2)
    {
        return Area.FromSquareMeters(Math.Ceiling((m1.MeganewtonMeters - mab.MeganewtonMeters) /
                                                  (bottomSteelPositionFromTop.Meters - topSteelPositionFromTop.Meters)
                                                  / sigmaAs2.Megapascals * Math.Pow(10, 6)) / Math.Pow(10, 6));
    }

    /// <summary>
    /// Linear strain profile running from εcu2 at the top face to −EpsilonE at d. Example d = 0.45
    /// m, d2 = 0.05 m, εcu2 = 0.0035, EpsilonE = 0.00196: 0.0035 − 0.05·0.00546/0.45 ≈ 0.00289.
    /// </summary>
    private double Calculate_EpsilonS2(double epsilonCu2, Length bottomSteelPositionFromTop, Length thickness)
    {
        // The compression strain here comes from the compression-steel depth d2, taken as the
        // third argument minus d; the caller passes d + d2 for it.
        return epsilonCu2 - (thickness.Meters - bottomSteelPositionFromTop.Meters)
               * (_designMaterials.SteelDesignUls.EpsilonE + epsilonCu2) / bottomSteelPositionFromTop.Meters;
    }

    /// <summary>
    /// The d2 parameter receives topSteelPositionFromTop from the caller, and mab and zAB receive
    /// mr and zar.
    /// </summary>
    private Area CalculateAs1Zone3(Force n,
        Torque m1,
        Torque mab,
        Length zAB,
        Length bottomSteelPositionFromTop,
        Length d2,
        Pressure sigmaAs1)
    {
        return Area.FromSquareMeters(Math.Ceiling((mab.MeganewtonMeters / zAB.Meters - n.Meganewtons +
                                                   (m1.MeganewtonMeters - mab.MeganewtonMeters) /
                                                   (bottomSteelPositionFromTop.Meters - d2.Meters)) /
                                                  sigmaAs1.MeganewtonsPerSquareMeter * Math.Pow(10, 6)) /
                                     Math.Pow(10, 6));
    }

    /// <summary>
    /// xu comes from a closed-form root using the constants 1.2 and 2.06 as written. A negative
    /// radicand makes Math.Sqrt return NaN, which then flows into εs2, αu and As2.
    /// </summary>
    private Length CalculateXuZone3IfThereIsNoAs1(Length topSteelPositionFromTop,
        Length bottomSteelPositionFromTop,
        Force n,
        Torque m1,
        Length b,
        Pressure fcu)
    {
        return Length.FromMeters(1.2 * (topSteelPositionFromTop.Meters + Math.Sqrt(
            Math.Pow(topSteelPositionFromTop.Meters, 2) + 2.06 *
            ((bottomSteelPositionFromTop.Meters - topSteelPositionFromTop.Meters) * n.Meganewtons -
             m1.MeganewtonMeters) / b.Meters / fcu.MeganewtonsPerSquareMeter)));
    }

    private double CalculateEpsilonS2Zone3IfThereIsNoAs1(double epsilonCu2,
        Length compressedConcreteHeightReal,
        Length topSteelPositionFromTop)
    {
        if (compressedConcreteHeightReal.Meters == 0) return 0;

        return epsilonCu2 * (compressedConcreteHeightReal.Meters - topSteelPositionFromTop.Meters) /
               compressedConcreteHeightReal.Meters;
    }

    /// <summary>
    /// As2 = (N − 0.81·b·xu·fcu)/σs2, rounded up to whole mm² like the other areas.
    /// </summary>
    private Area CalculateAs2Zone3IfThereIsNoAs1(Force n,
        Length b,
        Length compressedConcreteHeightReal,
        Pressure fcu,
        Pressure sigmaAs2)
    {
        return Area.FromSquareMeters(Math.Ceiling((n.Meganewtons - .81 * b.Meters *
                                                   compressedConcreteHeightReal.Meters * fcu.Megapascals) /
                                                  sigmaAs2.Megapascals * Math.Pow(10, 6)) / Math.Pow(10, 6));
    }

    #endregion

    #region setProperties

    /// <summary>
    /// Works on a copy of the results and maps the tension and compression layers onto physical
    /// faces: for a positive sign As1 goes to the bottom and As2 to the top. For a negative sign
    /// the mapping is swapped, and the strains and stresses are swapped too, so output S1/S2 always
    /// mean bottom/top. Negative areas are clamped to zero.
    /// </summary>
    private ISectionDesignResultsUlsFlexural GetCompletFlexuralResults(EnumBendingSign bendingSign,
        ISectionDesignResultsUlsFlexural ulsDesignFlexuralResults)
    {
        ISectionDesignResultsUlsFlexural ulsDesignFlexuralResultsComplete = ulsDesignFlexuralResults.Copy();

        #region case Top

        switch (bendingSign)
        {
            case EnumBendingSign.Positive:
                ulsDesignFlexuralResultsComplete.AsTop = Area.FromSquareMeters(Math.Max(0, ulsDesignFlexuralResults.As2Uls.SquareMeters));
                ulsDesignFlexuralResultsComplete.AsBottom = Area.FromSquareMeters(Math.Max(0, ulsDesignFlexuralResults.As1Uls.SquareMeters));
                ulsDesignFlexuralResultsComplete.EpsilonS1 = ulsDesignFlexuralResults.EpsilonS1;
                ulsDesignFlexuralResultsComplete.EpsilonS2 = ulsDesignFlexuralResults.EpsilonS2;
                ulsDesignFlexuralResultsComplete.SigmaAs1 = ulsDesignFlexuralResults.SigmaAs1;
                ulsDesignFlexuralResultsComplete.SigmaAs2 = ulsDesignFlexuralResults.SigmaAs2;
                break;
            case EnumBendingSign.Negative:
                ulsDesignFlexuralResultsComplete.AsTop = Area.FromSquareMeters(Math.Max(0, ulsDesignFlexuralResults.As1Uls.SquareMeters));
                ulsDesignFlexuralResultsComplete.AsBottom = Area.FromSquareMeters(Math.Max(0, ulsDesignFlexuralResults.As2Uls.SquareMeters));
                ulsDesignFlexuralResultsComplete.EpsilonS1 = ulsDesignFlexuralResults.EpsilonS2;
                ulsDesignFlexuralResultsComplete.EpsilonS2 = ulsDesignFlexuralResults.EpsilonS1;
                ulsDesignFlexuralResultsComplete.SigmaAs1 = ulsDesignFlexuralResults.SigmaAs2;
                ulsDesignFlexuralResultsComplete.SigmaAs2 = ulsDesignFlexuralResults.SigmaAs1;
                break;
        }

        #endregion
        #region other

        ulsDesignFlexuralResultsComplete.MuCu = ulsDesignFlexuralResults.MuCu;
        // MuCuFirstValue is set to the same MuCu, which in zone 3 is the value computed from |M|.
        ulsDesignFlexuralResultsComplete.MuCuFirstValue = ulsDesignFlexuralResults.MuCu;
        ulsDesignFlexuralResultsComplete.AlphaAB = ulsDesignFlexuralResults.AlphaAB;
        ulsDesignFlexuralResultsComplete.MuAB = ulsDesignFlexuralResults.MuAB;
        ulsDesignFlexuralResultsComplete.Mab = ulsDesignFlexuralResults.Mab;
        ulsDesignFlexuralResultsComplete.AlphaU = ulsDesignFlexuralResults.AlphaU;

        #endregion

        return ulsDesignFlexuralResultsComplete;
    }

    #endregion
}
