using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace Tests.KernelScage;

/// <summary>
/// One design line of a 0.6 m wall (1 m wide strip, steel 5 cm from each face), ULS transient and
/// SLS quasi-permanent, 300 MPa allowed in the steel.
/// </summary>
internal static class RectangularFixture
{
    public static Torsor Torsor(double nMn, double mMnm, double vMn = 0) => new()
    {
        N = Force.FromMeganewtons(nMn),
        V = Force.FromMeganewtons(vMn),
        MPos = Torque.FromMeganewtonMeters(Math.Max(mMnm, 0)),
        MNeg = Torque.FromMeganewtonMeters(Math.Min(mMnm, 0))
    };

    public static SectionCalculationParameters Line(Torsor uls, Torsor sls)
    {
        var line = new SectionCalculationParameters
        {
            UlsSituation = EnumUlsSituation.Transient,
            SlsSituation = EnumSlsSituation.Permanent,
            SlsSigmaLeft = Pressure.FromMegapascals(300),
            SlsSigmaRight = Pressure.FromMegapascals(300),
            WkMaxLeft = Length.FromMillimeters(0.3),
            WkMaxRight = Length.FromMillimeters(0.3),
            LoadSection = new LoadsSection { Level = Length.FromMeters(-3), Uls = uls, Sls = sls }
        };
        line.SteelPositionModule1.Dbottom = Length.FromMeters(0.05);
        line.SteelPositionModule1.Dtop = Length.FromMeters(0.05);
        return line;
    }
}
