/*
 * Runs the steel sheet pile calculation once per load case of a deserialized input and sends back
 * the list of results. The result count is written first, then each result is serialized in
 * load-case order.
 */
using KernelSteel.SteelSheetPile;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Serialization;
using ScageBusinessLibrary.SheetPile;
using SydeNo.InterProcessCommunication;
using SydeNo.InterProcessCommunication.Kernel;

namespace KernelScage.Services;

public class SteelSheetPileService
    : KernelService<ISteelSheetPileCalculationInput, List<ISteelSheetPileResults>>, ISteelSheetPileCalculatorService {
    public SteelSheetPileService(int portNumber) : base(portNumber) { }

    public override List<ISteelSheetPileResults> GetResult(ISteelSheetPileCalculationInput input) {
        var results = new List<ISteelSheetPileResults>();

        // Each load case gets its own result, in input order. Every case shares the same section,
        // beta and gamma factors and buckling flag, and each uses a new Eurocode service instance.
        foreach (var loads in input.LoadCases) {
            var result = new SteelSheetPileEurocode35Service().GetResults(input.SheetSection,
                input.BetaFactors,
                input.GammaFactors,
                loads, input.BucklingRequested);
            results.Add(result);
        }

        return results;
    }


    public override int OutputProtocolVersion => 0;

    public override int InputProtocolVersion => 0;

    protected override ISteelSheetPileCalculationInput GetInputFromMessage(BinaryReader reader) {
        return SerializationUtils.DeSerializeSteelSheetPileCalculationInput(reader);
    }

    protected override void WriteResultToOutput(List<ISteelSheetPileResults> output, BinaryWriter writer) {
        // The count is written before the records so that a reader knows how many serialized
        // results follow.
        writer.Write(output.Count);
        foreach (var results in output) {
            SerializationUtils.Serialize(results, writer);
        }
    }
}
