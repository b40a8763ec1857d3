/*
 * Serializes a rectangular input for the first calculation module and reads the kernel's reply as
 * a list of phase results. The overrides give the byte format that the KernelCallerService base
 * works with, and both layouts are at version 2.
 */
using System.Collections.Generic;
using System.IO;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Serialization;
using SydeNo.InterProcessCommunication.UserInterface;

namespace Providers.Calculation
{
    public class Module1CalculationService :
        KernelCallerService<IModule1RectangularInput, List<IPhaseResult>>
    {
        public Module1CalculationService(SaveResultsParameters saveResultsParameters,
            IModule1RectangularInput input, System.Action<double> receiveAdvancement) : base(saveResultsParameters,
            input,
            receiveAdvancement)
        {
        }

        public override int OutputProtocolVersion => 2;
        public override int InputProtocolVersion => 2;

        public override byte[] GetMessageFromInput()
        {
            var ms = new MemoryStream();
            // Disposing the writer first flushes everything into the stream, which ToArray then
            // copies.
            using (var writer = new BinaryWriter(ms))
            {
                SerializationUtils.Serialize(_input, writer);
            }

            return ms.ToArray();
        }

        protected override List<IPhaseResult> GetOutputFromString(BinaryReader reader)
        {
            var results = new List<IPhaseResult>();
            // The leading Int32 says how many phase records follow; each is read in sequence, and
            // 0 gives an empty list.
            var nbrOfBars = reader.ReadInt32();
            for (var i = 0; i < nbrOfBars; i++)
                results.Add(SerializationUtils.DeSerializePhaseResult(reader));
            return results;
        }
    }
}
