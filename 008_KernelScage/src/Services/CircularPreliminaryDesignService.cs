/*
 * Serves preliminary design requests for circular sections through the kernel message protocol. A
 * request is deserialized, passed whole to the preliminary design calculator, and the calculator's
 * result is serialized back unchanged. Both protocol versions are 1.
 */
using KernelScage.Circular;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Serialization;
using System.IO;
using SydeNo.InterProcessCommunication.Kernel;

namespace KernelScage.Services
{
    public class CircularPreliminaryDesignService : KernelService<IModule1CircularPreliminaryDesignInput, IModule1CircularPreliminaryDesignResults>
    {
        public CircularPreliminaryDesignService(int portNumber) : base(portNumber)
        {
        }

        public override int OutputProtocolVersion => 1;

        public override int InputProtocolVersion => 1;

        protected override IModule1CircularPreliminaryDesignInput GetInputFromMessage(BinaryReader reader)
        {
            return SerializationUtils.DeserializeModule1CircularPreliminaryDesignInput(reader);
        }

        protected override void WriteResultToOutput(IModule1CircularPreliminaryDesignResults output, BinaryWriter writer)
        {
            SerializationUtils.Serialize(output, writer);
        }
        /// <summary>
        /// A new calculator is created for each request, so no state is shared between calls.
        /// </summary>
        public override IModule1CircularPreliminaryDesignResults GetResult(IModule1CircularPreliminaryDesignInput input)
        {
            CircularPreliminaryDesignCalculator circularService = new CircularPreliminaryDesignCalculator();
            return circularService.GetResults(input);
        }
    }
}
