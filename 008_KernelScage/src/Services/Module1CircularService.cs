/*
 * Serves the main circular section calculation through the kernel message protocol. It
 * deserializes the input, hands it to a new main circular calculator, and serializes the returned
 * results.
 */
using KernelScage.Circular;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Serialization;
using System.IO;
using SydeNo.InterProcessCommunication.Kernel;

namespace KernelScage.Services
{
    public class Module1CircularService : KernelService<IModule1CircularInput, IModule1CircularResults>, IModule1CircularService
    {
        /// <summary>
        /// The input format is at version 2 while the output stays at version 1, so each one is
        /// checked against its own number.
        /// </summary>
        public override int InputProtocolVersion => 2;

        public override int OutputProtocolVersion => 1;

        public Module1CircularService(int portNumber) : base(portNumber)
        {
        }

        protected override IModule1CircularInput GetInputFromMessage(BinaryReader reader)
        {
            return SerializationUtils.DeserializeModule1CircularInput(reader);
        }

        protected override void WriteResultToOutput(IModule1CircularResults output, BinaryWriter writer)
        {
            SerializationUtils.Serialize(output, writer);
        }

        public override IModule1CircularResults GetResult(IModule1CircularInput input)
        {
            CircularMainService circularService = new CircularMainService();
            return circularService.GetResults(input);
        }
    }
}
