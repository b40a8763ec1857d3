/*
 * Tests two sheet-pile checks on a shared section with unit beta and gamma factors. In the first,
 * a shear above half the plastic shear resistance lowers the moment resistance, so bending alone
 * passes while the bending-shear check and the whole service fail. In the second, an axial load
 * too small for buckling lets the buckling check pass even though its interaction criterion fails.
 */
using KernelSteel.SteelSheetPile;
using ScageBusinessLibrary.SheetPile;
using Tests.KernelScage;

namespace Tests.KernelSteelSteelSheetPile;

public class SheetPileCheckTests
{
    [Fact]
    public void HighShear_ReducesTheBendingResistance_BelowTheBendingCheck()
    {
        var section = new DesignSheetSectionEC35(SteelSheetPileServiceTests.Section(), new BetaFactors(1, 1), new GammaFactors(1, 1));
        // Av = (H − Tf)·Tw/Bs = 39·1/60 = 0.65; VplRd = 0.65·355/√3 = 133.224.
        // VEd = 100 > VplRd/2: ρ = (2·100/133.224 − 1)² = 0.251237;
        // MvRd = (2000·120 − ρ·(0.65·120)²/(8·1·sin 60°))·355/120 = 709 347.3.
        var loads = new Loads(0, 100, 709500);

        var bending = new CheckBending().GetResults(section, loads);
        var bendingShear = new CheckBendingShear().GetResults(section, loads);
        // The service is given the raw section and the factors, not the design section built
        // above.
        var all = new SteelSheetPileEurocode35Service().GetResults(SteelSheetPileServiceTests.Section(), new BetaFactors(1, 1), new GammaFactors(1, 1), loads, false);

        Assert.True(bending.Valid);
        Assert.Equal(133.224, bendingShear.VplRd, 3);
        Assert.True(bendingShear.MReductionNeeded);
        Assert.Equal(709347.3, bendingShear.MvRd, 1);
        Assert.False(bendingShear.Valid);
        Assert.False(all.Valid);
        // Uf is MEd over the reduced MvRd: 709500 / 709347.32 ≈ 1.0002.
        Assert.Equal(709500 / 709347.32, all.Uf, 4);
    }

    [Fact]
    public void SmallAxialLoad_PassingTheSlendernessCriterion_HasASafetyFactorAboveOne()
    {
        var sheet = SteelSheetPileServiceTests.Section();
        // BuckL enters Ncr squared: 100² keeps Ncr far above NEd.
        sheet.BuckL = 100;
        var section = new DesignSheetSectionEC35(sheet, new BetaFactors(1, 1), new GammaFactors(1, 1));
        // NplRd = 100·355 = 35 500; Ncr = 210 000·1000·π²/100² ≈ 207 000 · βD, so NEd = 100 stays
        // below 4 % of it and buckling is ignored, although the interaction (1.15·700 000/710 000 > 1) fails.
        var loads = new Loads(100, 0, 700000);

        var buckling = new CheckBucklingBendingAxial().GetResults(section, loads, true);

        Assert.True(buckling.Criterion2);
        Assert.False(buckling.Criterion3);
        Assert.True(buckling.Valid);
        Assert.Equal(100 / 35500.0, buckling.Uf, 9);
        // Sf is NplRd over NEd: 35500 / 100 = 355.
        Assert.Equal(355, buckling.Sf, 9);
    }
}
