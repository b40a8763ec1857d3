/*
 * Packs a circular design calculation input into bytes and reads the kernel's reply back as a list
 * of circular load-section results. The two overrides supply the serialization for the generic
 * KernelCallerService base: GetMessageFromInput builds the request from the stored _input, and
 * GetOutputFromString reads the reply.
 */
using System.Collections.Generic;
using System.IO;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Serialization;
using SydeNo.InterProcessCommunication.UserInterface;

namespace Providers.Calculation
{
    public class CircularDesignCalculationCaller :
        KernelCallerService<ICircularDesignCalculationInput, List<ICircularLoadSectionResult>>,
        ICircularDesignCalculationCaller
    {
        public CircularDesignCalculationCaller(SaveResultsParameters saveResultsParameters,
            ICircularDesignCalculationInput input, System.Action<double> receiveAdvancement) :
            base(saveResultsParameters, input, receiveAdvancement)
        {
        }


        public override byte[] GetMessageFromInput()
        {
            var ms = new MemoryStream();
            // Disposing the writer flushes it before ToArray copies the bytes, and ToArray still
            // works on the closed MemoryStream.
            using (var writer = new BinaryWriter(ms))
            {
                SerializationUtils.Serialize(_input, writer);
            }

            return ms.ToArray();
        }

        protected override List<ICircularLoadSectionResult> GetOutputFromString(BinaryReader reader)
        {
            var results = new List<ICircularLoadSectionResult>();
            // The reply begins with an Int32 record count and the records follow in order, so a
            // count of 0 gives an empty list.
            var nbrOfBars = reader.ReadInt32();
            for (var i = 0; i < nbrOfBars; i++)
                results.Add(SerializationUtils.DeSerializeCircularLoadSectionResults(reader, true, true));
            return results;
        }

        /// <summary>
        /// These numbers tag the request and reply byte layouts and should change whenever either
        /// layout changes.
        /// </summary>
        public override int OutputProtocolVersion => 1;
        public override int InputProtocolVersion => 1;
    }
}
