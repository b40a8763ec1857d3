/*
 * Serializes a circular preliminary design input into request bytes and turns the kernel's reply
 * into a single preliminary design result. The class is internal, so only code in this assembly
 * can create it.
 */
using System.IO;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Serialization;
using SydeNo.InterProcessCommunication.UserInterface;

namespace Providers.Calculation
{
    internal class CircularPreliminaryDesignCalculationService :
        KernelCallerService<IModule1CircularPreliminaryDesignInput, IModule1CircularPreliminaryDesignResults>
    {
        public CircularPreliminaryDesignCalculationService(SaveResultsParameters saveResultsParameters,
            IModule1CircularPreliminaryDesignInput input, System.Action<double> receiveAdvancement) : base(
            saveResultsParameters, input,
            receiveAdvancement)
        {
        }

        public override int OutputProtocolVersion => 1;
        public override int InputProtocolVersion => 1;

        public override byte[] GetMessageFromInput()
        {
            var ms = new MemoryStream();
            // Closing the writer flushes it, and ToArray still returns the bytes from the closed
            // MemoryStream.
            using (var writer = new BinaryWriter(ms))
            {
                SerializationUtils.Serialize(_input, writer);
            }

            return ms.ToArray();
        }

        protected override IModule1CircularPreliminaryDesignResults GetOutputFromString(BinaryReader reader)
        {
            // A single deserializer reads the whole reply, with no leading record count.
            return SerializationUtils.DeserializeModule1CircularPreliminaryDesignResults(reader);
        }
    }
}
