/*
 * Sends each request to the steel sheet pile service through KernelRequest.Send and reads the
 * reply: the protocol version and a status code first, then the body. The first test serializes
 * one fixed section with two load cases and expects a count and then one result per load case,
 * read in order from the same reader. The second test sends version 7 with an empty body and
 * expects the service's version 0 with code −2.
 */
using KernelScage.Services;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Serialization;
using ScageBusinessLibrary.SheetPile;

namespace Tests.KernelScage;

public class SteelSheetPileServiceTests
{
    /// <summary>
    /// AZ section, Bf/Tf = 10 (class 2, so W = Wpl = 2000), fy = 355, βB = γ0 = 1.
    /// </summary>
    internal static SheetSection Section() => new("AZ test", 355)
    {
        Type = SheetPileType.AzPiles, Bf = 10, Tf = 1, TfIni = 1, Tw = 1, H = 40, HIni = 40, Alpha = 60,
        Wpl = 2000, Wel = 1800, Area = 100, I = 1000, Bd = 120, RhoP = 1
    };

    [Fact]
    public void Service8_AnswersOneCheckPerLoadCase()
    {
        ISteelSheetPileCalculationInput input = new SteelSheetPileCalculationInput
        {
            SheetSection = Section(),
            BetaFactors = new BetaFactors(1, 1),
            GammaFactors = new GammaFactors(1, 1),
            // McRd = 2000 · 355 / 1 = 710 000: 355 000 uses half of it, 781 000 is 1.1 times it.
            LoadCases = [new Loads(0, 0, 355000), new Loads(0, 0, 781000)]
        };

        var (version, code, reply) = KernelRequest.Send(new SteelSheetPileService(0), 0, w => SerializationUtils.Serialize(input, w));

        Assert.Equal((0, 1), (version, code));
        // The count comes before the results, and each DeSerializeSteelSheetPileResults call reads
        // one result, so the reads follow the order of LoadCases.
        Assert.Equal(2, reply.ReadInt32());
        var first = SerializationUtils.DeSerializeSteelSheetPileResults(reply);
        var second = SerializationUtils.DeSerializeSteelSheetPileResults(reply);
        Assert.Equal(710000, first.ResultsBending.McRd, 6);
        Assert.True(first.Valid);
        // Uf is the moment over McRd: 355000 / 710000 = 0.5, which passes.
        Assert.Equal(0.5, first.Uf, 6);
        Assert.False(second.Valid);
        Assert.Equal(1.1, second.Uf, 6);
    }

    [Fact]
    public void Service8_VersionMismatch_AnswersMinus2()
    {
        // The body writer writes nothing, and version 7 differs from the version 0 that the
        // service answers with.
        var (version, code, _) = KernelRequest.Send(new SteelSheetPileService(0), 7, _ => { });
        Assert.Equal((0, -2), (version, code));
    }
}
