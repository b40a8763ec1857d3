/*
 * Runs a section's ultimate shear check: applied shear Ved, concrete resistance VRdc as the larger
 * of two formulas, the strut limit VRdMax and the transverse steel needed per metre. Calculate
 * must run before GetResults, and it sets the properties in dependency order because each
 * Calculate* method reads properties set by earlier ones. When Ved is not below VRdMax, a cot θ
 * that would carry Ved is solved from a quadratic and, if finite, adopted and VRdMax rechecked.
 * Stresses are taken in MPa and lengths in metres, so their products come out in meganewtons.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Design.Uls.Shear;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace KernelReinforcedConcrete.Shear;

public class UlsShearService
{
    private readonly Length _bottomSteelPositionFromTop;
    private readonly ISectionCalculationParameters _designParameters;
    private readonly IPolygonSectionGeometry _sectionGeometry;
    private readonly ISteelDesign _steelDesign;
    private readonly IConcreteDesign _concreteDesignUls;
    /// <summary>
    /// Cot θ from the concrete design, captured once; CalculateCotTheta uses it as the upper bound,
    /// while the CotTheta property holds the value actually adopted.
    /// </summary>
    private readonly double _cotTheta;

    /// <summary>
    /// Constructeur de la classe
    /// </summary>
    /// <param name="asl">Aire de l'acier tendu</param>
    /// <param name="aslComplementaire">Aire complémentaire de l'acier</param>
    /// <param name="bottomSteelPositionFromTop">Position de l'acier inférieur depuis le haut</param>
    /// <param name="designParameters">Paramètres de dimensionnement</param>
    /// <param name="sectionGeometry">Géométrie de la section</param>
    /// <param name="steelDesign">Méthode de conception de l'acier</param>
    /// <param name="concreteDesignUls">Méthode de conception du béton ULS</param>
    public UlsShearService(
        Area asl,
        Area aslComplementaire,
        Length bottomSteelPositionFromTop,
        ISectionCalculationParameters designParameters,
        IPolygonSectionGeometry sectionGeometry,
        ISteelDesign steelDesign,
        IConcreteDesign concreteDesignUls)
    {
        Asl = asl;
        AslComplementaire = aslComplementaire;
        _bottomSteelPositionFromTop = bottomSteelPositionFromTop;
        _designParameters = designParameters;
        _sectionGeometry = sectionGeometry;
        _steelDesign = steelDesign;
        _concreteDesignUls = concreteDesignUls;
        _cotTheta = _concreteDesignUls.CotgTheta;
    }

    public Force Ved { get; internal set; }

    /// <summary>
    /// Méthode de calcul de l'effort de cisaillement appliqué (son module)
    /// </summary>
    public Force CalculateVed()
    {
        // The modulus drops the sign of the shear load, so -120 kN and 120 kN give the same check.
        return Force.FromKilonewtons(Math.Abs(_designParameters.LoadSection.Uls.V.Kilonewtons));
    }

    /// <summary>
    /// Aire de l'acier horizontal tendu
    /// </summary>
    public Area Asl { get; internal set; }

    /// <summary>
    /// Aire complémentaire de l'acier longitudinal
    /// </summary>
    public Area AslComplementaire { get; }

    public double CotTheta { get; internal set; }

    /// <summary>
    /// Snapshot of the computed properties; called before Calculate it returns default values.
    /// SigmaCp2 and AslComplementaire are not copied.
    /// </summary>
    public SectionDesignResultsUlsShear GetResults()
    {
        return new SectionDesignResultsUlsShear()
        {
            Alpha = Alpha,
            AlphaCw = AlphaCw,
            Asl = Asl,
            Astrans = Astrans,
            AstransMin = AstransMin,
            AsTransPerMeter = AsTransPerMeter,
            CRdc = CRdc,
            K = K,
            K1 = K1,
            Rho1 = Rho1,
            SigmaCp1 = SigmaCp1,
            CotTheta = CotTheta,
            SteelTransNeeded = SteelTransNeeded,
            V1 = V1,
            Ved = Ved,
            VedLessThanVRdMax = VedLessThanVRdMax,
            IsSuggestedCotThetaProvided = IsSuggestedCotThetaProvided,
            SuggestedCotTheta = SuggestedCotTheta,
            Vmin = Vmin,
            VRdc = VRdc,
            VRdc1 = VRdc1,
            VRdc2 = VRdc2,
            VRdMax = VRdMax,
            VRds = VRds
        };
    }

    public void Calculate()
    {
        // Order matters: CotTheta needs SigmaCp1, Vmin needs K, VRdc1 needs CRdc, K, Rho1 and
        // SigmaCp1, VRdc needs VRdc1 and VRdc2, SteelTransNeeded needs VRdc, and VRdMax needs
        // AlphaCw, V1, Alpha and CotTheta.
        Ved = CalculateVed();
        Rho1 = CalculateRho1();
        CRdc = CalculateCRdc();
        K = CalculateK();
        SigmaCp1 = CalculateSigmaCp1();
        CotTheta = CalculateCotTheta();
        Vmin = CalculateVmin();
        VRdc1 = CalculateVRdc1();
        VRdc2 = CalculateVRdc2();
        VRdc = CalculateVRdc();
        SteelTransNeeded = CalculateSteelTransNeeded();
        V1 = CalculateV1();
        Alpha = CalculateAlpha();
        SigmaCp2 = CalculateSigmaCp2();
        AlphaCw = CalculateAlphaCw();
        VRdMax = CalculateVRdMax();
        VedLessThanVRdMax = CalculateVedLessThanVRdMax();
        // Propose de nouvelle valeur de theta si VedLessThanVRdMax = false
        IsSuggestedCotThetaProvided = !VedLessThanVRdMax;
        // NaN marks that no suggestion was needed; GetSuggestedCotTheta can also return NaN itself
        // when its discriminant is negative.
        SuggestedCotTheta = IsSuggestedCotThetaProvided ? GetSuggestedCotTheta() : double.NaN;
        // On prend la valeur suggérée de theta si Ved > VRdMax. When no θ carries Ved (no finite
        // root), θ stays as adopted and Ved ≥ VRdMax stands (UnitsNet 5 takes no NaN force).
        if (!VedLessThanVRdMax && double.IsFinite(SuggestedCotTheta))
        {
            CotTheta = SuggestedCotTheta;
            VRdMax = CalculateVRdMax();
            VedLessThanVRdMax = CalculateVedLessThanVRdMax();
        }

        // AsTransPerMeter and VRds read the final CotTheta, so they run after any θ replacement.
        AstransMin = CalculateAstransMin();
        AsTransPerMeter = CalculateAsTransPerMeter();
        VRds = CalculateVRds(); // On le calcule seulement pour l'affichage
    }

    /// <summary>
    /// Bounds cot θ by the ratio SigmaCp1/Fctm. When SigmaCp1 is positive the cap is the design
    /// value; otherwise it is 2.5·√(1+σ/fctm). The result is the smaller of cap and design value
    /// unless √(1+σ/fctm) reaches it, in which case it is max(1, √(1+σ/fctm)). Example: design 2.5,
    /// σ = -1.45 MPa, fctm = 2.9 MPa gives √0.5 ≈ 0.707, cap 1.77, adopted 1.77.
    /// </summary>
    private double CalculateCotTheta()
    {
        var cotThetaParDefaut = Math.Sqrt(1 + SigmaCp1 / _concreteDesignUls.Fctm);
        var cotThetaMax = SigmaCp1.Megapascals > 0 ? _cotTheta : 2.5 * Math.Sqrt(1 + SigmaCp1 / _concreteDesignUls.Fctm);
        var cotThetaAdopte = _cotTheta < cotThetaMax ? _cotTheta : cotThetaMax;
        cotThetaAdopte = cotThetaParDefaut < cotThetaAdopte ? cotThetaAdopte : Math.Max(1, cotThetaParDefaut);
        return cotThetaAdopte;
    }

    public double CRdc { get; internal set; }
    
    public double CalculateCRdc()
    {
        // With a partial factor γc = 1.5 this gives 0.12.
        return 0.18 / _concreteDesignUls.GetGammaC(_designParameters.UlsSituation);
    }

    public double Rho1 { get; internal set; }

    public double CalculateRho1()
    {
        // Ratio Asl/(b·d) capped at 0.02; 0.001 m² over 1 m × 0.45 m gives about 0.0022.
        return Math.Min(0.02,
            Asl.SquareMeters / _sectionGeometry.Width.Meters / _bottomSteelPositionFromTop.Meters);
    }

    public double K { get; internal set; }

    /// <summary>
    /// Calcule la valeur de k (sans unité)
    /// </summary>
    public double CalculateK()
    {
        // With d in metres, d = 0.45 m gives 1 + √0.444 ≈ 1.667; any d of 0.2 m or less hits the
        // cap of 2.
        return Math.Min(2f, 1f + Math.Sqrt(0.2 / _bottomSteelPositionFromTop.Meters));
    }

    public Pressure SigmaCp1 { get; internal set; }

    public Pressure CalculateSigmaCp1()
    {
        // N in MN over width × thickness in m² yields MPa. Min caps only from above at 0.2·fcd, so
        // a negative N passes through uncapped.
        return Pressure.FromMegapascals(
            Math.Min(0.2 * _concreteDesignUls.GetFcd(_designParameters.UlsSituation).Megapascals,
                _designParameters.LoadSection.Uls.N.Meganewtons / _sectionGeometry.Width.Meters /
                _sectionGeometry.Thickness.Meters));
    }

    public double Vmin { get; internal set; }

    public double CalculateVmin()
    {
        // Returned as a stress in MPa: γc = 1.5, K = 1.667 and fck* = 25 MPa give 0.0353 × 2.152 ×
        // 5 ≈ 0.38 MPa.
        return 0.053 / _concreteDesignUls.GetGammaC(_designParameters.UlsSituation) * Math.Pow(K, 1.5) *
               Math.Sqrt(_concreteDesignUls.FckStar.Megapascals);
    }

    public double K1 => 0.15;

    public Force VRdc1 { get; internal set; }

    public Force CalculateVRdc1()
    {
        // Stress in MPa times width and depth in metres gives meganewtons.
        var temp =
            (CRdc * K * Math.Pow(100 * Rho1 * _concreteDesignUls.FckStar.Megapascals, 1.0 / 3.0) +
             K1 * SigmaCp1.Megapascals) *
            _sectionGeometry.Width.Meters *
            _bottomSteelPositionFromTop.Meters;
        return Force.FromMeganewtons(temp);
    }

    public Force VRdc2 { get; internal set; }

    /// <summary>
    /// Methode de calcul de (Eqn. 6.3N Flexural strength)
    /// </summary>
    public Force CalculateVRdc2()
    {
        // Uses Vmin as the stress term, so VRdc never falls below this value.
        var temp = (Vmin + K1 * SigmaCp1.Megapascals) * _sectionGeometry.Width.Meters *
                   _bottomSteelPositionFromTop.Meters;
        return Force.FromMeganewtons(temp);
    }

    public Force VRdc { get; internal set; }

    public Force CalculateVRdc()
    {
        return Force.FromMeganewtons(Math.Max(VRdc1.Meganewtons, VRdc2.Meganewtons));
    }

    public Force VRds { get; internal set; }

    /// <summary>
    /// Méthode de calcul de VRds : Effort résistant de calcul des armatures transversales (Eqn. 6.8 Shear strength)
    /// </summary>
    public Force CalculateVRds()
    {
        // Provided transverse steel area, zero when PracticalSteelSectionsSet is null, times a
        // lever arm 0.9·(thickness − Dbottom), fyd and the final CotTheta.
        var temp = (_designParameters.PracticalSteelSectionsSet?.AsTrans.Section.SquareMeters ?? 0) *
                   0.9 *
                   (_sectionGeometry.Thickness.Meters - _designParameters.SteelPositionModule1.Dbottom.Meters) *
                   _steelDesign.Fyd.MeganewtonsPerSquareMeter * CotTheta;
        return Force.FromMeganewtons(temp);
    }
    
    public bool SteelTransNeeded { get; internal set; }

    public bool CalculateSteelTransNeeded()
    {
        // Equality counts as needing transverse steel.
        return Math.Abs(Ved.Meganewtons) >= VRdc.Meganewtons;
    }

    public double V1 { get; internal set; }

    /// <summary>
    /// Méthode de calcul pour v1 Ultimate shear strength
    /// </summary>
    public double CalculateV1()
    {
        // fck* = 25 MPa gives 0.6 × 0.9 = 0.54.
        return 0.6 * (1 - _concreteDesignUls.FckStar.Megapascals / 250.0);
    }

    public Angle Alpha { get; internal set; }

    public Angle CalculateAlpha()
    {
        // Links taken as vertical. Math.Tan(π/2) is finite in double, so 1/tan α later is about
        // 6e-17 rather than exactly zero, and sin α is 1.
        return Angle.FromRadians(Math.PI / 2);
    }

    public Pressure SigmaCp2 { get; internal set; }

    public Pressure CalculateSigmaCp2()
    {
        // Only a positive N counts; a negative N gives zero. The denominator is the homogenised
        // area b·h + αE·(Asl + AslComplementaire), in m², so the result is in MPa.
        return Pressure.FromMegapascals(Math.Max(0, _designParameters.LoadSection.Uls.N.Meganewtons) /
                                        (_sectionGeometry.Width.Meters * _sectionGeometry.Thickness.Meters +
                                         _steelDesign.AlphaE *
                                         (Asl.SquareMeters + AslComplementaire.SquareMeters)));
    }

    public double AlphaCw { get; internal set; }

    /// <summary>
    /// Piecewise in σ/fcd and continuous: 1 at or below zero, 1 + σ/fcd up to 0.25 (reaching 1.25),
    /// 1.25 up to 0.5, then 2.5·(1 − σ/fcd), falling to 0 at σ = fcd. Example: σ = 3 MPa, fcd =
    /// 16.67 MPa gives 1.18.
    /// </summary>
    public double CalculateAlphaCw()
    {
        if (SigmaCp2.Megapascals <= 0)
        {
            return 1;
        }

        if (SigmaCp2.Megapascals <
            0.25 * _concreteDesignUls.GetFcd(_designParameters.UlsSituation).Megapascals)
        {
            return 1 + SigmaCp2.Megapascals /
                _concreteDesignUls.GetFcd(_designParameters.UlsSituation).Megapascals;
        }
        else if (SigmaCp2.Megapascals <
                 0.5 * _concreteDesignUls.GetFcd(_designParameters.UlsSituation).Megapascals)
        {
            return 1.25;
        }
        else
        {
            return 2.5 * (1 - SigmaCp2.Megapascals /
                _concreteDesignUls.GetFcd(_designParameters.UlsSituation).Megapascals);
        }
    }

    /// <summary>
    /// Vrd,max
    /// </summary>
    public Force VRdMax { get; internal set; }

    public Force CalculateVRdMax()
    {
        // Example: αcw = 1, b = 1 m, d = 0.45 m, v1 = 0.54, fcd = 16.67 MPa give 3.646 MN, times
        // 2.5/7.25 for cot θ = 2.5 gives about 1.257 MN. Capacity peaks at cot θ = 1 and falls as
        // cot θ grows.
        return Force.FromMeganewtons(AlphaCw * _sectionGeometry.Width.Meters * 0.9 *
                                     _bottomSteelPositionFromTop.Meters * V1 *
                                     _concreteDesignUls.GetFcd(_designParameters.UlsSituation).Megapascals *
                                     (CotTheta + 1 / Math.Tan(Alpha.Radians)) /
                                     (1.0f + Math.Pow(CotTheta, 2)));
    }

    public bool IsSuggestedCotThetaProvided { get; internal set; }
    public double SuggestedCotTheta { get; internal set; }

    public double GetSuggestedCotTheta()
    {
        // Solves Ved = K·(c + cot α)/(1 + c²) for c, K being the denominator below, i.e. a·c² − c
        // + (a − cot α) = 0 with a = Ved/K. Dividing a Force by a double keeps it a Force, and
        // .Meganewtons turns it into the plain ratio since K is in MN. Example: Ved = 1.3 MN, K =
        // 3.646 MN gives a ≈ 0.357 and a root of about 2.384.
        var temp = Ved / (AlphaCw * _sectionGeometry.Width.Meters * 0.9 * _bottomSteelPositionFromTop.Meters * V1 *
                          _concreteDesignUls.GetFcd(_designParameters.UlsSituation).Megapascals); 
        var a = temp;
        var b = -1;
        var c = temp.Meganewtons - 1 / Math.Tan(Alpha.Radians);
        // The + root is the larger one, at or above 1 while a ≤ 0.5; when 4a(a − cot α) exceeds 1
        // the square root, and so the result, is NaN.
        var x = (-b + Math.Sqrt(Math.Pow(b, 2) - 4 * a.Meganewtons * c)) / (2 * a.Meganewtons);
        // Rounds down to two decimals, moving cot θ toward 1 and so raising capacity slightly:
        // 2.384 becomes 2.38.
        return Math.Floor(100 * x) / 100;
    }

    public bool VedLessThanVRdMax { get; internal set; }

    public bool CalculateVedLessThanVRdMax()
    {
        return Math.Abs(Ved.Meganewtons) < VRdMax.Meganewtons;
    }

    public Area AstransMin { get; internal set; }

    /// <summary>
    /// Aire de l'acier transversal minimale en compression est déterminée par la relation (9.5N)
    /// </summary>
    public Area CalculateAstransMin()
    {
        // fck* = 25 MPa, fyk = 500 MPa and b = 1 m give 0.08 × 5 / 500 = 0.0008 m².
        return Area.FromSquareMeters(0.08 * Math.Sqrt(_concreteDesignUls.FckStar.Megapascals) /
                                        _steelDesign.Fyk.Megapascals *
                                        _sectionGeometry
                                            .Width.Meters);
    }

    public Area AsTransPerMeter { get; internal set; }

    /// <summary>
    /// Aire de l'acier transversal nécessaire en compression dans les bielles
    /// </summary>
    public Area CalculateAsTransPerMeter()
    {
        // MN over metres times MPa gives a value taken as m² per metre: Ved = 0.5 MN, d = 0.45 m,
        // fyd = 434.8 MPa, cot θ = 2.5 give about 0.00114 m². It is not compared with AstransMin
        // here.
        return Area.FromSquareMeters(Ved.Meganewtons / (0.9 * _bottomSteelPositionFromTop.Meters *
                                                        _steelDesign.Fyd.Megapascals * (CotTheta +
                                                            1.0f / Math.Tan(Alpha.Radians)) *
                                                        Math.Sin(Alpha.Radians)));
    }

    public Area Astrans => AsTransPerMeter;
}
