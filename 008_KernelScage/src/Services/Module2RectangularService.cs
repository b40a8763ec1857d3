/*
 * Serves the second rectangular module, which computes cage results for a rectangular section. A
 * request is deserialized, passed to a calculator that is created once in the constructor and
 * reused for later calls, and the result is serialized back. The start and end of each calculation
 * are logged.
 */
using KernelScage.Rectangular;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Serialization;
using System.IO;
using SydeNo.InterProcessCommunication.Kernel;
using SydeNo.InterProcessCommunication.Kernel.Logging;

namespace KernelScage.Services
{
    public class Module2RectangularService : KernelService<IModule2RectangularInput, IRectangularCageResults>, IModule2RectangularService
    {
        private readonly IModule2ServiceCalculator _module2Calculator;

        public Module2RectangularService(int portNumber)
            : base(portNumber)
        {
            _module2Calculator = new Module2ServiceCalculator();
        }

        public override int OutputProtocolVersion => 2;

        public override int InputProtocolVersion => 2;

        protected override IModule2RectangularInput GetInputFromMessage(BinaryReader reader)
        {
            return SerializationUtils.DeSerializeModule2Input(reader);
        }

        protected override void WriteResultToOutput(IRectangularCageResults output, BinaryWriter writer)
        {
            SerializationUtils.Serialize(output, writer);
        }

        /// <summary>
        /// The two log lines surround only the calculation itself, so a start entry with no
        /// matching end marks a calculation that threw.
        /// </summary>
        public override IRectangularCageResults GetResult(IModule2RectangularInput input)
        {
            KernelLogger.Logger.Info("Starting module 2 calculation");
            var results = _module2Calculator.GetResults(input);
            KernelLogger.Logger.Info("Ending module 2 calculation");
            return results;
       }
    }
}
