/*
 * Serializes a circular input for the first calculation module and reads back one circular results
 * object. Whether the deserializer also reads a cage result is fixed when the service is built,
 * from the input's DoReinforcedConcreteCalculation flag.
 */
using System.IO;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Serialization;
using SydeNo.InterProcessCommunication.UserInterface;

namespace Providers.Calculation
{
    public class Module1CircularCalculationService :
        KernelCallerService<IModule1CircularInput, IModule1CircularResults>
    {
        /// <summary>
        /// Captured once in the constructor, so changing the input's flag afterwards does not
        /// change how the reply is read.
        /// </summary>
        private readonly bool _getCageResult;

        public Module1CircularCalculationService(SaveResultsParameters saveResultsParameters,
            IModule1CircularInput input, System.Action<double> receiveAdvancement) : base(saveResultsParameters, input,
            receiveAdvancement)
        {
            _getCageResult = input.DoReinforcedConcreteCalculation;
        }

        public override int OutputProtocolVersion => 2;
        /// <summary>
        /// The request layout is at version 1 and the reply layout at version 2, so each one has
        /// its own version.
        /// </summary>
        public override int InputProtocolVersion => 1;

        public override byte[] GetMessageFromInput()
        {
            var ms = new MemoryStream();
            using (var writer = new BinaryWriter(ms))
            {
                SerializationUtils.Serialize(_input, writer);
            }

            return ms.ToArray();
        }

        protected override IModule1CircularResults GetOutputFromString(BinaryReader reader)
        {
            // The flag tells the deserializer whether the reply includes cage data, so it must
            // match what the request asked for.
            return SerializationUtils.DeSerializeModule1CircularResults(reader, _getCageResult);
        }
    }
}
