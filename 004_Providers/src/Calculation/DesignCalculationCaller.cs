/*
 * Serializes a rectangular design calculation input into the request bytes and rebuilds the
 * kernel's reply as a list of section results. Request and reply both use layout version 2, unlike
 * the circular design caller, which uses version 1 for both.
 */
using System.Collections.Generic;
using System.IO;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Serialization;
using SydeNo.InterProcessCommunication.UserInterface;

namespace Providers.Calculation
{
    public class DesignCalculationCaller :
        KernelCallerService<IRectangularDesignCalculationInput, List<ISectionResults>>, IDesignCalculationCaller
    {
        public DesignCalculationCaller(SaveResultsParameters saveResultsParameters,
            IRectangularDesignCalculationInput input, System.Action<double> receiveAdvancement) :
            base(saveResultsParameters, input, receiveAdvancement)
        {
        }


        public override byte[] GetMessageFromInput()
        {
            var ms = new MemoryStream();
            // Disposing the writer flushes any buffered bytes before ToArray copies the stream.
            using (var writer = new BinaryWriter(ms))
            {
                SerializationUtils.Serialize(_input, writer);
            }

            return ms.ToArray();
        }

        protected override List<ISectionResults> GetOutputFromString(BinaryReader reader)
        {
            var results = new List<ISectionResults>();
            // An Int32 count leads the reply, and then that many section records are read one
            // after another; for example, a count of 3 gives a list of 3.
            var nbrOfBars = reader.ReadInt32();
            for (var i = 0; i < nbrOfBars; i++)
                results.Add(SerializationUtils.DeSerializeDesignRectangularSectionResults(reader));
            return results;
        }

        /// <summary>
        /// Version 2 for both directions marks the current rectangular layouts; the serializer and
        /// the kernel have to agree on it.
        /// </summary>
        public override int OutputProtocolVersion => 2;
        public override int InputProtocolVersion => 2;
    }
}
