/*
 * Serializes a circular interaction-diagram input into the request bytes and turns the kernel's
 * reply into one interaction-diagram result object. Unlike the list-returning callers, it reads no
 * leading count and hands the whole reader to a single deserializer.
 */
using System.IO;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Serialization;
using SydeNo.InterProcessCommunication.UserInterface;

namespace Providers.Calculation
{
    public class CircularInteractionDiagramCalculationService :
        KernelCallerService<IModule1CircularInteractionDiagramInput, IModule1CircularInteractionDiagramResults>
    {
        public CircularInteractionDiagramCalculationService(SaveResultsParameters saveResultsParameters,
            IModule1CircularInteractionDiagramInput input, System.Action<double> receiveAdvancement) : base(
            saveResultsParameters,
            input, receiveAdvancement)
        {
        }

        public override int OutputProtocolVersion => 1;
        public override int InputProtocolVersion => 1;

        public override byte[] GetMessageFromInput()
        {
            var ms = new MemoryStream();
            // The writer is disposed before ToArray, so every byte written is flushed into the
            // stream first.
            using (var writer = new BinaryWriter(ms))
            {
                SerializationUtils.Serialize(_input, writer);
            }

            return ms.ToArray();
        }

        protected override IModule1CircularInteractionDiagramResults GetOutputFromString(BinaryReader reader)
        {
            // The whole reply is read as one object, so this reader expects no leading record
            // count.
            return SerializationUtils.DeserializeModule1CircularInteractionDiagramResults(reader);
        }
    }
}
