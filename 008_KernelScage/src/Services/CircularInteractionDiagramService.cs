/*
 * Serves interaction diagram requests for circular sections through the kernel message protocol.
 * The input is deserialized, the diagram generator computes one result list per analysed diameter,
 * and the wrapped results are serialized back. Both protocol versions are 1.
 */
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Serialization;
using System.IO;
using SydeNo.InterProcessCommunication.Kernel;

namespace KernelScage.Services
{
    public class CircularInteractionDiagramService : KernelService<IModule1CircularInteractionDiagramInput, IModule1CircularInteractionDiagramResults>
    {
        public CircularInteractionDiagramService(int portNumber) : base(portNumber)
        {
        }

        public override int OutputProtocolVersion => 1;

        public override int InputProtocolVersion => 1;

        protected override IModule1CircularInteractionDiagramInput GetInputFromMessage(BinaryReader reader)
        {
            return SerializationUtils.DeserializeModule1CircularInteractionDiagramInput(reader);
        }

        protected override void WriteResultToOutput(IModule1CircularInteractionDiagramResults output, BinaryWriter writer)
        {
            SerializationUtils.Serialize(output, writer);
        }
        /// <summary>
        /// Only the diameter analysis list is filled in the returned results. A new generator is
        /// created for each request, so no state is carried from one call to the next.
        /// </summary>
        public override IModule1CircularInteractionDiagramResults GetResult(IModule1CircularInteractionDiagramInput input)
        {
            Module1CircularInteractionDiagramResults serviceResult = new Module1CircularInteractionDiagramResults();
            KernelScage.Circular.CircularInteractionDiagramGenerator circularService = new KernelScage.Circular.CircularInteractionDiagramGenerator();
            serviceResult.DiameterAnalysisResultItems=circularService.GetDiameterAnalysisResults(input);
            return serviceResult;
        }
    }
}
