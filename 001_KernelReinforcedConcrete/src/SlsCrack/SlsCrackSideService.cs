using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Results.Design.Sls.Crack;
using ScageBusinessLibrary.Results.Design.Sls.Crack.Interfaces;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace KernelReinforcedConcrete.SlsCrack;

/// <summary>
/// Crack width on one side: Wk = SrMax × (εsm − εcm). The intermediate terms are kept as properties
/// so the results can be displayed.
/// </summary>
public class SlsCrackSideService : ISlsCrackSideService
{
    private readonly ISectionCalculationParameters _designParameters;
    private readonly IPolygonSectionGeometry _sectionGeometry;
    private readonly IConcreteDesign _concreteDesignSls;
    private readonly ISteelDesign _steelDesignSls;
    private readonly IDesignParmetersForCrackAnalysis _designParmetersForCrackAnalysis;
    private readonly Length _equivalentDiameter;
    private readonly Length _steelPosition;
    private readonly Length _d;
    private readonly Length _x;
    private readonly Length _circularSectionDiameter;

    public SlsCrackSideService(ISectionCalculationParameters designParameters,
        IPolygonSectionGeometry sectionGeometry,
        IConcreteDesign concreteDesignSls,
        ISteelDesign steelDesignSls,
        IDesignParmetersForCrackAnalysis designParametersForCrackAnalysis)
    {
        _designParameters = designParameters;
        _sectionGeometry = sectionGeometry;
        _concreteDesignSls = concreteDesignSls;
        _steelDesignSls = steelDesignSls;
        _designParmetersForCrackAnalysis = designParametersForCrackAnalysis;
        AsTraction = designParametersForCrackAnalysis.As1;
        _equivalentDiameter = designParametersForCrackAnalysis.EquivalentDiameter;
        _steelPosition = designParametersForCrackAnalysis.SteelPosition;
        _d = designParametersForCrackAnalysis.D;
        _x = designParametersForCrackAnalysis.X;
        SigmaS = designParametersForCrackAnalysis.SigmaS1;
        _circularSectionDiameter = designParametersForCrackAnalysis.PileDiameter;
    }

    /// <summary>
    /// CalculateCrackOpening runs first because every property copied below is set during that
    /// call (with no tensioned steel only Wk is, to zero).
    /// </summary>
    public ISlsCrackSideResults GetResults()
    {
        CalculateCrackOpening();
        var results = new SlsCrackSideResults()
        {
            Bw = _sectionGeometry.Width,
            EquivalentBarDiameter = _equivalentDiameter,
            Aceff = Aceff,
            AsTraction = AsTraction,
            C = C,
            EpsilonSmMinusEpsilonCm = EpsilonSmMinusEpsilonCm,
            Hceff = Hceff,
            K1 = K1,
            K2 = K2,
            K3 = K3,
            K4 = K4,
            Kt = Kt,
            RhoPeff = RhoPeff,
            SrMax = SrMax,
            Wk = Wk,
            SigmaS = SigmaS,
            AlphaE = AlphaE,
            Fcteff = Fcteff
        };
        return results;
    }

    public Pressure SigmaS { get; private set; }
    public Length Wk { get; private set; }
    public Length SrMax { get; private set; }
    public double EpsilonSmMinusEpsilonCm { get; private set; }
    public Length C { get; private set; }
    public double K1 { get; private set; }
    public double K2 { get; private set; }
    public double K3 { get; private set; }
    public double K4 { get; private set; }
    public Area AsTraction { get; private set; }
    public Area Aceff { get; private set; }
    public Length Hceff { get; private set; }
    public double RhoPeff { get; private set; }
    public double Kt { get; private set; }
    public double AlphaE { get; private set; }
    public Pressure Fcteff { get; private set; }

    /// <summary>
    /// SrMaxCalculation must run before the strain term, because that term reads RhoPeff.
    /// </summary>
    public void CalculateCrackOpening()
    {
        // No tensioned steel: Wk is zero and the rest, which divides by RhoPeff, is skipped.
        if (AsTraction.SquareMeters == 0)
        {
            Wk = Length.Zero;
            return;
        }

        SrMax = SrMaxCalculation();

        EpsilonSmMinusEpsilonCm = EpsilonSmMinusEpsilonCmCalculation();
        Wk = SrMax * EpsilonSmMinusEpsilonCm;
    }

    private double EpsilonSmMinusEpsilonCmCalculation()
    {
        // Kt: plasticité de l'armature vis à vis du béton 0,6 (court terme) ou 0,4 (long terme)
        Kt = CalculateKt(_designParameters.SlsSituation);
        // Es: Module d'Young de l'armature
        AlphaE = _steelDesignSls.Es / _concreteDesignSls.Ecm;
        // Fct,eff: résistance du béton tendu = fctm pour les dalles épaisses mais plus grande pour les dalles fines
        Fcteff = _concreteDesignSls.Fctm;
        // Lower bound on the mean strain: 0.6·σs/Es. For example, σs = 300 MPa and Es = 200000 MPa
        // give 0.0009.
        var res1 = 0.6 * SigmaS.Megapascals / _steelDesignSls.Es.Megapascals;
        // Tension-stiffening reduction. It divides by RhoPeff, so a zero RhoPeff gives an infinite
        // or NaN result.
        var res2 = (SigmaS.Megapascals - Kt * Fcteff.Megapascals / RhoPeff * (1 + AlphaE * RhoPeff)) /
                   _steelDesignSls.Es.Megapascals;
        return Math.Max(res1, res2);
    }

    private double CalculateKt(EnumSlsSituation slsSituation)
    {
        // The quasi-permanent situation is long-term loading (0.4); every other SLS situation is
        // short-term (0.6), as in EN 1992-1-1 7.3.4 (7.9).
        return slsSituation switch
        {
            EnumSlsSituation.Permanent => 0.4,
            _ => 0.6
        };
    }

    private Length SrMaxCalculation()
    {
        // Calcul de l'espacement maximum des fissures
        C = CalculateC();
        K1 = CalculateK1();
        K2 = CalculateK2();
        K3 = CalculateK3();
        K4 = CalculateK4();
        Aceff = CalculateAceff();
        // rho,p,eff = Asl/Ap,eff (ρp,eff), calcul du taux de l'armature longitudinale adhérente
        RhoPeff = CalculateRhoPeff();
        return CalculateSrmax();
    }

    /// <summary>
    /// Cover to the bar surface is the steel axis position minus half the equivalent diameter. For
    /// example, 50 mm − 20/2 = 40 mm.
    /// </summary>
    private Length CalculateC()
    {
        var d = _equivalentDiameter;
        return _steelPosition - d / 2;
    }

    private double CalculateK1()
    {
        return 0.8;
    }

    private double CalculateK2()
    {
        // 1 for pure tension (pivot A) and 0.5 for bending. The compressed-cracked case uses
        // (e1+e2)/(2·min), which divides by zero when either stress is 0.
        // The rectangular SLS check reports both steel layers pulled as SectionFullyCompressed (its
        // names are reversed: stresses are positive in compression); a pile is pulled as a whole
        // under BendingTraction_N or BendingTraction_Mx.
        if (_designParmetersForCrackAnalysis.BendingStatus is EnumCompoundBendingStatus.SectionFullyCompressed
            or EnumCompoundBendingStatus.BendingTraction_N or EnumCompoundBendingStatus.BendingTraction_Mx)
        {
            return 1;
        }

        if (_designParmetersForCrackAnalysis.BendingStatus == EnumCompoundBendingStatus.CompressedCracked)
        {
            var e1 = _designParmetersForCrackAnalysis.ConcreteTopStress.Megapascals;
            var e2 = _designParmetersForCrackAnalysis.ConcreteBottomStress.Megapascals;
            return (e1 + e2) / (2 * Math.Min(e1, e2));
        }

        return 0.5;
    }

    private double CalculateK3()
    {
        // For example, C = 40 mm gives 3.4·(25/40)^(2/3), which is about 2.49.
        return C.Millimeters <= 25 ? 3.4 : 3.4 * Math.Pow(25.0 / C.Millimeters, 2.0 / 3);
    }

    private double CalculateK4()
    {
        return 0.425;
    }

    public Area CalculateAceff()
    {
        //Aire de la section efficace de béton : 'Plus petite valeur entre 5/2 (c-D) - (x-c)(bw)/de/3 - Hc/2
        var temp1 = 2.5 * (_sectionGeometry.Thickness - _d);
        var temp2 = (_sectionGeometry.Thickness - _x) / 3;
        var temp3 = _sectionGeometry.Thickness / 2;
        Hceff = Length.FromMillimeters(Math.Min(temp1.Millimeters, Math.Min(temp2.Millimeters, temp3.Millimeters)));
        var pileDiameterOver2 = _circularSectionDiameter / 2;
        // Only a positive pile diameter switches to the circular formulas; a diameter of 0 or less
        // uses the rectangle Hceff × bw.
        if (pileDiameterOver2.Meters > 0)
        {
            if (_designParmetersForCrackAnalysis.BendingStatus == EnumCompoundBendingStatus.CompressedCracked)
            {
                var r = _sectionGeometry.Thickness;
                var r1 = _sectionGeometry.Thickness - (2 * Hceff);
                return
                    Area.FromSquareMeters(
                        Math.PI / 2 * (Math.Pow(r.Meters, 2) - Math.Pow(r1.Meters, 2)) / 4);
            }

            // Circular-segment area of depth Hceff in a circle of radius D/2: the sector α·r²
            // minus two triangles. Acos needs Hceff ≤ D, otherwise the result is NaN.
            var alpha = Math.Acos((pileDiameterOver2.Meters - Hceff.Meters) / pileDiameterOver2.Meters);
            var hc = pileDiameterOver2 * Math.Sin(alpha);
            var a1 = Area.FromSquareMeters(alpha * Math.Pow(pileDiameterOver2.Meters, 2));
            var a2 = hc / 2 * (pileDiameterOver2 - Hceff);
            return (a1 - 2 * a2);
        }
        else
        {
            return Hceff * _sectionGeometry.Width;
        }
    }

    private double CalculateRhoPeff()
    {
        // A zero effective area gives RhoPeff = 0, for which CalculateSrmax has no finite spacing.
        if(Aceff.SquareMeters == 0)
        {
            return 0;
        }
        return AsTraction / Aceff;
    }

    private Length CalculateSrmax()
    {
        // A zero RhoPeff gives no finite spacing: the largest length stands for it (UnitsNet 5 takes no
        // infinity), so the crack check fails as before.
        return Length.FromMillimeters(RhoPeff > 0 ? K3 * C.Millimeters + K4 * K1 * K2 * _equivalentDiameter.Millimeters / RhoPeff : double.MaxValue);
    }
}
