/*
 * Designs the reinforcement of a rectangular section whose whole depth is compressed by an axial
 * force plus bending, at ULS or at SLS. At ULS, GetResults shifts the moment onto the bottom steel
 * (M1), derives the parameter xi from N and M1, and uses its sign to choose between two cases.
 * Zone 4 (xi >= 0) has a graded strain and needs only As2. Zone 5 (xi < 0) has a uniform 0.002
 * strain and needs both layers. The private fields are written in the ULS branch before the zone
 * methods read them, so that order must hold. Results are then relabelled to top and bottom by the
 * bending sign. At SLS the work goes to RectangularSlsDesignService with the stored SLS status.
 */
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.Shared;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.StatusAnalysis;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Shared;
using ScageBusinessLibrary.Results.Design.Sls;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.Interfaces;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Results.Design.Uls.Flexural.MuAnalysis;

namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.FullyCompressed;

/// <summary>
/// Holds one section's inputs, set at construction, and the per-call ULS state that GetResults
/// fills before the helpers use it.
/// </summary>
internal class RectangularCompoundBendingFullyCompressedService
{
    private readonly ISectionCalculationParameters _designParameters;
    private readonly IDesignMaterials _designMaterials;
    private readonly IRectangularCompoundBendingFlexuralStatus _compoundBendingFlexuralStatus;
    private readonly IPolygonSectionGeometry _sectionGeometry;
    /// <summary>
    /// Subtracted from the bottom steel depth in GetM1 to form the lever arm that carries N into
    /// M1.
    /// </summary>
    private readonly UnitsNet.Length _distanceBetweenCgdAndBottomLevel;

    public RectangularCompoundBendingFullyCompressedService(
        ISectionCalculationParameters designParametersInitial, 
        IDesignMaterials designMaterials,
        IRectangularCompoundBendingFlexuralStatus compoundBendingFlexuralStatus,
        IPolygonSectionGeometry sectionGeometry,
        UnitsNet.Length distanceBetweenCgdAndBottomLevel)
    {
        _designParameters = designParametersInitial;
        _designMaterials = designMaterials;
        _compoundBendingFlexuralStatus = compoundBendingFlexuralStatus;
        _sectionGeometry = sectionGeometry;
        _distanceBetweenCgdAndBottomLevel = distanceBetweenCgdAndBottomLevel;
    
    }

    /// <summary>
    /// Scratch state set only by the ULS branch of GetResults; _m1 and _fcu are read by the zone
    /// methods, and _muCu by GetCompletFlexuralResults, so none of them is valid before a ULS call.
    /// </summary>
    private UnitsNet.Torque _m1;
    private double _xi;
    private UnitsNet.Pressure _fcu;
    private double _muCu;
    /// <summary>
    /// Overwritten on every ULS call; MuR is also copied into the ULS result by
    /// GetCompletFlexuralResults.
    /// </summary>
    public double AlphaR { get; set; }
    public double MuR { get; set; }

    /// <summary>
    /// Fills either the Uls or the Sls part of a new SectionResults, depending on combination; the
    /// other part stays as SectionResults creates it.
    /// </summary>
    public ISectionResults GetResults(EnumBendingSign bendingSign, EnumSlsUls combination)
    {
        var sectionDesignResults = new SectionResults();

        var geometryAnalysis = new GeometryAnalysis(_designParameters.SteelPositionModule1,
            _sectionGeometry.Thickness, bendingSign);

        switch (combination)
        {
            case EnumSlsUls.Uls:
                _ = new FlexuralCalculationSidesToBeCalculated(
                    bendingSign == EnumBendingSign.Positive,
                    bendingSign == EnumBendingSign.Negative);

                // M1 and fcu must be set before GetXi and the zone methods, which use the same
                // values through the fields.
                _m1 = GetM1(combination, bendingSign, geometryAnalysis.BottomSteelPositionFromTop);
                _fcu = _designMaterials.ConcreteDesignUls.GetFcu(_designParameters.UlsSituation);

                // Example: d'=0.05 m, h=0.5 m, d=0.45 m, N=10 MN, M1=2.5 MN·m, b=1 m, fcu=20 MPa
                // gives (0.5-0.1-(0.4·10-2.5)/5)/(6/7-0.1) = 0.1/0.757 ≈ 0.132, so zone 4.
                _xi = GetXi(
                    geometryAnalysis.TopSteelPositionFromTop, 
                    _sectionGeometry.Thickness,
                    geometryAnalysis.BottomSteelPositionFromTop,
                    _designParameters.LoadSection.Uls.N,
                    _m1,
                    _sectionGeometry.Width,
                    _fcu
                    );

                // Computed before GetCompletFlexuralResults, which copies it as MuCuFirstValue.
                _muCu = GetMucu(_m1, _sectionGeometry.Thickness, geometryAnalysis.BottomSteelPositionFromTop);

                AlphaR = GetAlphaR(_designMaterials.ConcreteDesignUls.EpsilonCu2, _designMaterials.SteelDesignUls.EpsilonE);
                MuR = GetMuR(_designMaterials.ConcreteDesignUls.Lambda, AlphaR);

                ISectionDesignResultsUlsFlexural ulsDesignFlexuralResults;
                // A negative xi sends the section to zone 5, with uniform strain; zero and above
                // stay in zone 4.
                if (_xi >= 0)
                {
                    ulsDesignFlexuralResults = GetUlsRectangularBendingDesignZone4(
                        geometryAnalysis, _xi);
                }
                else
                {
                    ulsDesignFlexuralResults = GetUlsRectangularBendingDesignZone5(
                        geometryAnalysis);
                }

                // The zone methods label steel as 1 and 2; this step maps them onto top and bottom
                // according to the sign.
                var ulsDesignSectionRectangularResults = GetCompletFlexuralResults(
                    bendingSign, ulsDesignFlexuralResults);

                var ulsCalculationSide = bendingSign == EnumBendingSign.Positive 
                    ? EnumCalculationSide.Positive 
                    : EnumCalculationSide.Negative;

                // The ULS result goes into the positive argument slot for positive bending and the
                // negative slot otherwise, with the other slot null.
                sectionDesignResults.Design.Uls = bendingSign == EnumBendingSign.Positive
                    ? new SectionDesignResultsUls(ulsCalculationSide, ulsDesignSectionRectangularResults, null)
                    : new SectionDesignResultsUls(ulsCalculationSide, null, ulsDesignSectionRectangularResults);

                break;


            case EnumSlsUls.Sls:

                // Reads the SLS status for this sign, which the SLS service uses along with the
                // geometry.
                var compoundBendingStatus = GetFlexuralStatus(
                    bendingSign, combination, _compoundBendingFlexuralStatus);

                // The SLS design is delegated entirely; this class computes none of the ULS state
                // here, so the fields keep any earlier values.
                var rectangularSlsDesignService = new SimpleBending.RectangularSlsDesignService(
                    _designParameters, _sectionGeometry, _designMaterials.SteelDesignSls,
                    bendingSign, _designMaterials.ConcreteDesignSls, true,
                    geometryAnalysis, compoundBendingStatus, _distanceBetweenCgdAndBottomLevel);

                var ulsDesignFlexuralResultsSls = rectangularSlsDesignService.CalculateSection();

                // As at ULS, the side and the argument slot follow the sign.
                sectionDesignResults.Design.Sls = 
                    bendingSign == EnumBendingSign.Positive
                    ? new SectionDesignResultsSls(EnumCalculationSide.Positive, ulsDesignFlexuralResultsSls)
                    : new SectionDesignResultsSls(EnumCalculationSide.Negative, null, ulsDesignFlexuralResultsSls);
                break;
        }

        return sectionDesignResults;
    }

    

    /// <summary>
    /// Selects one of four stored statuses by sign and combination; GetResults calls it only with
    /// Sls.
    /// </summary>
    private EnumCompoundBendingStatus GetFlexuralStatus(
        EnumBendingSign bendingSign, 
        EnumSlsUls combination, 
        IRectangularCompoundBendingFlexuralStatus compoundBendingFlexuralStatus)
    {
        // Stays Undefined when sign or combination matches none of the cases.
        var compoundBendingStatus = EnumCompoundBendingStatus.Undefined;
        switch (bendingSign)
        {
            case EnumBendingSign.Positive:
                switch (combination)
                {
                    case EnumSlsUls.Uls:
                        compoundBendingStatus = compoundBendingFlexuralStatus.UlsFlexuralStatusPositive;
                        break;
                    case EnumSlsUls.Sls:
                        compoundBendingStatus = compoundBendingFlexuralStatus.SlsFlexuralStatusPositive;
                        break;
                }

                break;
            case EnumBendingSign.Negative:
                switch (combination)
                {
                    case EnumSlsUls.Uls:
                        compoundBendingStatus = compoundBendingFlexuralStatus.UlsFlexuralStatusNegative;
                        break;
                    case EnumSlsUls.Sls:
                        compoundBendingStatus = compoundBendingFlexuralStatus.SlsFlexuralStatusNegative;
                        break;
                }

                break;
        }

        return compoundBendingStatus;
    }

    /// <summary>
    /// Zone 5: the whole section sits at a uniform 0.002 strain, so concrete and both steel layers
    /// share it, and both layers are sized from equilibrium with the full concrete block b·h·fcu.
    /// </summary>
    private ISectionDesignResultsUlsFlexural GetUlsRectangularBendingDesignZone5(
        IGeometryAnalysis geometryAnalysis)
    {
        var ulsDesignSectionFlexuralResults = new UlsDesignSectionFlexuralResults
        {
            LoadsSection = new LoadsSection(_designParameters.LoadSection),
            CompoundBendingStatus = EnumCompoundBendingStatus.FullCompression
        };


        // EpsilonConcrete calculations
        ulsDesignSectionFlexuralResults.EpsilonConcreteMax = 0.002;
        // Equal maximum and minimum concrete strains mark the uniform strain state.
        ulsDesignSectionFlexuralResults.EpsilonConcreteMin = 0.002;

        // EpsilonS2 calculations
        ulsDesignSectionFlexuralResults.As2Needed = true;
        // The steel stress comes from the ULS steel stress–strain relation at this strain.
        ulsDesignSectionFlexuralResults.EpsilonS2 = 0.002;
        ulsDesignSectionFlexuralResults.SigmaAs2 = _designMaterials.SteelDesignUls.Sigma(ulsDesignSectionFlexuralResults.EpsilonS2);
        // As2 must be computed first, because CalculateAs1Zone5 subtracts it.
        ulsDesignSectionFlexuralResults.As2Uls = CalculateAs2Zone5(
            _m1,
            _sectionGeometry.Width,
            _sectionGeometry.Thickness,
            geometryAnalysis.BottomSteelPositionFromTop, 
            geometryAnalysis.TopSteelPositionFromTop,
            _fcu,
            ulsDesignSectionFlexuralResults.SigmaAs2);

        // EpsilonS1 calculations
        ulsDesignSectionFlexuralResults.EpsilonS1 = 0.002;
        ulsDesignSectionFlexuralResults.SigmaAs1 = _designMaterials.SteelDesignUls.Sigma(ulsDesignSectionFlexuralResults.EpsilonS2);
        // As1 takes the force left after the concrete block and As2 are counted, using the stress
        // already found for As2.
        ulsDesignSectionFlexuralResults.As1Uls = CalculateAs1Zone5(
            _designParameters.LoadSection.Uls.N,
            _sectionGeometry.Width, 
            _sectionGeometry.Thickness, 
            _fcu, 
            ulsDesignSectionFlexuralResults.SigmaAs2,
            ulsDesignSectionFlexuralResults.As2Uls);

        return ulsDesignSectionFlexuralResults;
    }

    /// <summary>
    /// Returns the reduced moment M/(b·d²·fcu) in kN, m and kPa. Example: 200 kN·m, b=1 m, d=0.45
    /// m, fcu=20000 kPa gives 200/4050 ≈ 0.049.
    /// </summary>
    private double GetMucu(UnitsNet.Torque m, UnitsNet.Length b, UnitsNet.Length bottomDistanceFromTop)
    {
        return (m.KilonewtonMeters / 
                (b.Meters * Math.Pow(bottomDistanceFromTop.Meters, 2) * 
                 _designMaterials.ConcreteDesignUls.GetFcu(_designParameters.UlsSituation).KilonewtonsPerSquareMeter));
    }

    /// <summary>
    /// Ratio of the concrete ultimate strain to the sum of it and the steel strain. Example:
    /// 0.0035/(0.0035+0.00174) ≈ 0.668.
    /// </summary>
    private double GetAlphaR(double epsilonCu2, double epsilonE)
    {
        return epsilonCu2 / (epsilonCu2 + epsilonE);
    }

    /// <summary>
    /// λα(1−λα/2). Example: λ=0.8, α=0.668 gives 0.534·(1−0.267) ≈ 0.392.
    /// </summary>
    private double GetMuR(double lambda, double alphaR)
    {
        return lambda * alphaR * (1 - lambda * alphaR / 2);
    }

    /// <summary>
    /// Moment balance about the bottom steel. The concrete block's moment (d−h/2)·b·h·fcu is taken
    /// from M1, and the rest is divided by the lever arm d−d' and by the steel stress; units are
    /// MN, m and MPa, giving m².
    /// </summary>
    private UnitsNet.Area CalculateAs2Zone5(
        UnitsNet.Torque m1, 
        UnitsNet.Length width, 
        UnitsNet.Length thickness, 
        UnitsNet.Length bottomSteelPositionFromTop, 
        UnitsNet.Length topSteelPositionFromTop, 
        UnitsNet.Pressure fcu,
        UnitsNet.Pressure sigmaAs2)
    {
        // Scaling by 1e6 before Math.Ceiling rounds up to a whole mm². Example: M1=2.5, d=0.45,
        // h=0.5, b=1, fcu=20, d'=0.05, σ=400 gives (2.5−2.0)/0.4/400 = 0.003125 m², which is 3125
        // mm². A negative value rounds toward zero, such as −1234.5 to −1234.
        return UnitsNet.Area.FromSquareMeters(Math.Ceiling((
                                                          m1.MeganewtonMeters - (bottomSteelPositionFromTop.Meters - thickness.Meters / 2) *
                                                          width.Meters * thickness.Meters * fcu.Megapascals
                                                      ) / (bottomSteelPositionFromTop.Meters -
                                                           topSteelPositionFromTop.Meters) /
                                                      sigmaAs2.Megapascals * 1e6) / 1e6);
    }

    /// <summary>
    /// Axial balance: (N − b·h·fcu)/σ − As2, rounded up to whole mm² in the same way as As2.
    /// </summary>
    private UnitsNet.Area CalculateAs1Zone5(UnitsNet.Force n, UnitsNet.Length width, UnitsNet.Length thickness,
        UnitsNet.Pressure fcu, UnitsNet.Pressure sigmaAs2, UnitsNet.Area as2Uls)
    {
        return UnitsNet.Area.FromSquareMeters(Math.Ceiling((
                                                  (n.Meganewtons -
                                                   width.Meters * thickness.Meters * fcu.Megapascals) /
                                                  sigmaAs2.Megapascals -
                                                  as2Uls.SquareMeters) * 1e6) / 1e6);
    }

    /// <summary>
    /// Zone 4: the concrete strain varies over the depth, and the bottom layer gets no steel
    /// (EpsilonS1, SigmaAs1 and As1 are zero). Only As2 is sized, from the axial balance with a
    /// reduced concrete block.
    /// </summary>
    private ISectionDesignResultsUlsFlexural GetUlsRectangularBendingDesignZone4(
        IGeometryAnalysis geometryAnalysis,
        double xi)
    {
        var ulsDesignSectionFlexuralResults = new UlsDesignSectionFlexuralResults
        {
            LoadsSection = new LoadsSection(_designParameters.LoadSection),
            CompoundBendingStatus = EnumCompoundBendingStatus.FullCompression
        };

        // CompressedConcreteHeight calculations
        ulsDesignSectionFlexuralResults.CompressedConcreteHeightReal = CalculateXu(_sectionGeometry.Thickness, xi);

        // EpsilonS2 calculations
        ulsDesignSectionFlexuralResults.As2Needed = true;
        // Example: d'/h=0.1, xi=0.0625 gives 0.002·(1+(3−0.7)/1.75·0.25) ≈ 0.002657.
        ulsDesignSectionFlexuralResults.EpsilonS2 = CalculateEpsilonAsTop(geometryAnalysis.TopSteelPositionFromTop, _sectionGeometry.Thickness, xi);
        ulsDesignSectionFlexuralResults.SigmaAs2 = _designMaterials.SteelDesignUls.Sigma(ulsDesignSectionFlexuralResults.EpsilonS2);
        // Uses the stress from the strain above, so EpsilonS2 and SigmaAs2 must be set first.
        ulsDesignSectionFlexuralResults.As2Uls = CalculateAs2Zone4(
            _designParameters.LoadSection.Uls.N,
            xi,
            _sectionGeometry.Width,
            _sectionGeometry.Thickness,
            _fcu,
            ulsDesignSectionFlexuralResults.SigmaAs2);

        // EpsilonConcrete calculations
        ulsDesignSectionFlexuralResults.EpsilonConcreteMax = 
            ulsDesignSectionFlexuralResults.CompressedConcreteHeightReal / (ulsDesignSectionFlexuralResults.CompressedConcreteHeightReal - geometryAnalysis.TopSteelPositionFromTop) * ulsDesignSectionFlexuralResults.EpsilonS2;
        // Both concrete strains scale EpsilonS2 linearly by distance from the depth xu. Example:
        // xu≈0.714 m, d'=0.05 m, h=0.5 m gives max ≈ 0.714/0.664·0.002657 ≈ 0.00286 and min ≈
        // 0.214/0.664·0.002657 ≈ 0.00086.
        ulsDesignSectionFlexuralResults.EpsilonConcreteMin = 
            (ulsDesignSectionFlexuralResults.CompressedConcreteHeightReal - _sectionGeometry.Thickness) / (ulsDesignSectionFlexuralResults.CompressedConcreteHeightReal - geometryAnalysis.TopSteelPositionFromTop) * ulsDesignSectionFlexuralResults.EpsilonS2;

        // EpsilonS1 calculations
        ulsDesignSectionFlexuralResults.EpsilonS1 = 0;
        // The bottom layer carries nothing in this zone.
        ulsDesignSectionFlexuralResults.SigmaAs1 = UnitsNet.Pressure.Zero;
        ulsDesignSectionFlexuralResults.As1Uls = UnitsNet.Area.Zero;

        return ulsDesignSectionFlexuralResults;
    }



    /// <summary>
    /// (N − (1−xi)·b·h·fcu)/σ in MN, m and MPa, rounded up to whole mm²; a larger xi leaves more
    /// force for the steel.
    /// </summary>
    private UnitsNet.Area CalculateAs2Zone4(UnitsNet.Force n, double xi,
        UnitsNet.Length width, UnitsNet.Length thickness,
        UnitsNet.Pressure fcu, UnitsNet.Pressure sigmaAs2)
    {
        return UnitsNet.Area.FromSquareMeters(Math.Ceiling((n.Meganewtons -
                                                      (1 - xi) * width.Meters * thickness.Meters * fcu.Megapascals) /
                                                     sigmaAs2.Megapascals * 1e6) / 1e6);
    }

    /// <summary>
    /// The ratio d'/h is dimensionless because a Length divided by a Length gives a double. The
    /// strain grows with √xi from a base of 0.002.
    /// </summary>
    private double CalculateEpsilonAsTop(UnitsNet.Length topSteelPositionFromTop,
        UnitsNet.Length thickness, double xi)
    {
        return 2 / 1000.0 * (1 + (3 - 7 * topSteelPositionFromTop / thickness) / 1.75 * Math.Sqrt(xi));
    }

    /// <summary>
    /// xu = h/7·(3 + 1.75/√xi), which grows as xi shrinks. Example: h=0.5 m, xi=0.0625 gives
    /// 0.5/7·10 ≈ 0.714 m. Zone 4 therefore divides by √xi even when xi is exactly 0.
    /// </summary>
    private UnitsNet.Length CalculateXu(UnitsNet.Length thickness, double xi)
    {
        return (thickness / 7) * (3 + 1.75 / Math.Sqrt(xi));
    }

   

    /// <summary>
    /// Combines the geometry ratio d'/h with the loads reduced by b·h²·fcu. The sign of the result
    /// picks the zone, and in zone 4 its value feeds CalculateXu, CalculateEpsilonAsTop and
    /// CalculateAs2Zone4.
    /// </summary>
    private double GetXi(UnitsNet.Length topSteelPositionFromTop, UnitsNet.Length thickness,
        UnitsNet.Length bottomSteelPositionFromTop, UnitsNet.Force n,
        UnitsNet.Torque m1, UnitsNet.Length width,
        UnitsNet.Pressure fcu)
    {
        return ((0.5 - topSteelPositionFromTop.Meters / thickness.Meters -
                 ((bottomSteelPositionFromTop.Meters - topSteelPositionFromTop.Meters) * n.Meganewtons -
                    m1.MeganewtonMeters) /
                 (width.Meters * Math.Pow(thickness.Meters, 2) * fcu.Megapascals)) /
                (6 / 7.0 - topSteelPositionFromTop.Meters / thickness.Meters));
    }

   

    /// <summary>
    /// Moves the moment onto the bottom steel: M + N·(d − _distanceBetweenCgdAndBottomLevel). MNeg
    /// is negated so that negative bending also gives the same signed M1. Example: M=0.5 MN·m, N=5
    /// MN, d=0.45 m, distance 0.25 m gives 1.5 MN·m.
    /// </summary>
    private UnitsNet.Torque GetM1(EnumSlsUls combination, EnumBendingSign bendingSign, UnitsNet.Length bottomSteelPositionFromTop)
    {
        var m1 = UnitsNet.Torque.Zero;

        switch (combination)
        {
            case EnumSlsUls.Uls:
                // GetResults reaches only this Uls case; a combination that matches no case
                // returns Torque.Zero.
                m1 = bendingSign == EnumBendingSign.Positive
                    ? _designParameters.LoadSection.Uls.MPos +
                      _designParameters.LoadSection.Uls.N * (bottomSteelPositionFromTop - _distanceBetweenCgdAndBottomLevel)
                    : -_designParameters.LoadSection.Uls.MNeg +
                      _designParameters.LoadSection.Uls.N * (bottomSteelPositionFromTop - _distanceBetweenCgdAndBottomLevel);
                break;
            case EnumSlsUls.Sls:
                m1 = bendingSign == EnumBendingSign.Positive
                    ? _designParameters.LoadSection.Sls.MPos +
                      _designParameters.LoadSection.Sls.N * (bottomSteelPositionFromTop - _distanceBetweenCgdAndBottomLevel)
                    : -_designParameters.LoadSection.Sls.MNeg +
                      _designParameters.LoadSection.Sls.N * (bottomSteelPositionFromTop - _distanceBetweenCgdAndBottomLevel);
                break;
        }

        return m1;
    }

    /// <summary>
    /// Builds a fresh result rather than changing the zone result. The compressed height is always
    /// the full thickness, so the xu computed in zone 4 is not carried over. As2Needed and the
    /// zone's loads are not copied either.
    /// </summary>
    private ISectionDesignResultsUlsFlexural GetCompletFlexuralResults(EnumBendingSign bendingSign, 
        ISectionDesignResultsUlsFlexural ulsDesignFlexuralResults)
    {
        var ulsDesignSectionRectangularResults = new UlsDesignSectionFlexuralResults
        {
            LoadsSection = new LoadsSection(_designParameters.LoadSection),
            CompressedConcreteHeightReal = _sectionGeometry.Thickness,
            MuCuFirstValue = _muCu,
            MuR = MuR,
            Pivot = EnumPivot.C,
        };

        switch (bendingSign)
        {
            case EnumBendingSign.Positive:
                // Positive bending: steel 2 is the top layer, and EpsilonS1 is stored with its
                // sign flipped.
                ulsDesignSectionRectangularResults.CompoundBendingStatus =
                    EnumCompoundBendingStatus.FullCompression;
                ulsDesignSectionRectangularResults.AsTop = ulsDesignFlexuralResults.As2Uls;
                ulsDesignSectionRectangularResults.AsBottom = ulsDesignFlexuralResults.As1Uls;
                ulsDesignSectionRectangularResults.EpsilonS1 = -ulsDesignFlexuralResults.EpsilonS1;
                ulsDesignSectionRectangularResults.EpsilonS2 = ulsDesignFlexuralResults.EpsilonS2;
                ulsDesignSectionRectangularResults.SigmaAs1 = ulsDesignFlexuralResults.SigmaAs1;
                ulsDesignSectionRectangularResults.SigmaAs2 = ulsDesignFlexuralResults.SigmaAs2;
                ulsDesignSectionRectangularResults.EpsilonConcreteMax = ulsDesignFlexuralResults.EpsilonConcreteMax;
                ulsDesignSectionRectangularResults.EpsilonConcreteMin =
                    ulsDesignFlexuralResults.EpsilonConcreteMin;
                break;
            case EnumBendingSign.Negative:
                ulsDesignSectionRectangularResults.CompoundBendingStatus =
                    EnumCompoundBendingStatus.FullCompression;
                // Negative bending turns the section over: steel 1 becomes the top layer and steel
                // 2 the bottom. The strains and stresses are swapped to match, and the former
                // EpsilonS1 is negated into EpsilonS2.
                ulsDesignSectionRectangularResults.AsTop = ulsDesignFlexuralResults.As1Uls;
                ulsDesignSectionRectangularResults.AsBottom = ulsDesignFlexuralResults.As2Uls;
                ulsDesignSectionRectangularResults.EpsilonS1 = ulsDesignFlexuralResults.EpsilonS2;
                ulsDesignSectionRectangularResults.EpsilonS2 = -ulsDesignFlexuralResults.EpsilonS1;
                ulsDesignSectionRectangularResults.SigmaAs1 = ulsDesignFlexuralResults.SigmaAs2;
                ulsDesignSectionRectangularResults.SigmaAs2 = ulsDesignFlexuralResults.SigmaAs1;
                ulsDesignSectionRectangularResults.EpsilonConcreteMax = ulsDesignFlexuralResults.EpsilonConcreteMax;
                ulsDesignSectionRectangularResults.EpsilonConcreteMin =
                    ulsDesignFlexuralResults.EpsilonConcreteMin;
                break;
        }

        return ulsDesignSectionRectangularResults;
    }
}
