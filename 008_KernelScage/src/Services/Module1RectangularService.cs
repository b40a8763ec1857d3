/*
 * Serves the first rectangular module, which returns a list of phase results. Requests are handled
 * in two steps. First the bending moment diagrams of every phase are shifted by the input offset,
 * or recalculated when that is asked for. The required steel sections are then recomputed from
 * those shifted phases only when the input asks for it. Both helper services are created once in
 * the constructor and reused for every request.
 */
using KernelScage.Rectangular;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Serialization;
using System.IO;
using SydeNo.InterProcessCommunication.Kernel;

namespace KernelScage.Services
{
    public class Module1RectangularService : KernelService<IModule1RectangularInput, List<IPhaseResult>>, IModule1RectangularService
    {
        private readonly IBendingMomentDiagramShiftService _shifterDiagramService;
        private readonly IRequiredSteelSectionService _requiredSteelSectionService;

        public override int OutputProtocolVersion => 2;

        public override int InputProtocolVersion => 2;

        protected override IModule1RectangularInput GetInputFromMessage(BinaryReader reader)
        {
            return SerializationUtils.DeSerializeModule1Input(reader);
        }

        /// <summary>
        /// The phase count comes first so the receiver knows how many phases follow.
        /// </summary>
        protected override void WriteResultToOutput(List<IPhaseResult> output, BinaryWriter writer)
        {
            writer.Write(output.Count);
            foreach (IPhaseResult phase in output)
            {
                SerializationUtils.Serialize(phase, writer);
            }
        }
        public Module1RectangularService(int portNumber) : base(portNumber)
        {
            _shifterDiagramService = new BendingMomentDiagramShiftService();
            _requiredSteelSectionService = new RequiredSteelSectionService();
        }

        public override List<IPhaseResult> GetResult(IModule1RectangularInput input)
        {
            // The shifting step always runs, so the phases returned come from the shift service
            // even when steel sections are not recalculated.
            List<IPhaseResult> shiftedPhases = _shifterDiagramService.GetShiftedPhasesItems(input.RecalculateShiftedDiagrams, input.PhasesItems, input.OffsetLength);

            // Steel sections are recomputed with steel positions held constant, using the original
            // input together with the shifted phases.
            if (!input.RecalculateSteelSections) return shiftedPhases;
            return _requiredSteelSectionService.GetResultsWithConstantSteelPositions(input, shiftedPhases);
        }
    }
}
