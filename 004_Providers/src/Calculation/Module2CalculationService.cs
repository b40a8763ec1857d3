/*
 * Serializes a rectangular input for the second calculation module and reads the kernel's reply as
 * a single rectangular cage result. Both layouts are at version 2.
 */
using System.IO;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Serialization;
using SydeNo.InterProcessCommunication.UserInterface;

namespace Providers.Calculation
{
    public class Module2CalculationService :
        KernelCallerService<IModule2RectangularInput, IRectangularCageResults>
    {
        public Module2CalculationService(SaveResultsParameters saveResultsParameters,
            IModule2RectangularInput input, System.Action<double> receiveAdvancement) : base(saveResultsParameters,
            input, receiveAdvancement)
        {
        }

        public override int OutputProtocolVersion => 2;
        public override int InputProtocolVersion => 2;

        public override byte[] GetMessageFromInput()
        {
            var ms = new MemoryStream();
            // The writer is disposed before ToArray, so all serialized bytes are flushed into the
            // stream.
            using (var writer = new BinaryWriter(ms))
            {
                SerializationUtils.Serialize(_input, writer);
            }

            return ms.ToArray();
        }

        protected override IRectangularCageResults GetOutputFromString(BinaryReader reader)
        {
            // The whole reply is read as one cage result, with no leading count.
            return SerializationUtils.DeSerializeCageResult(reader);
        }
    }
}
