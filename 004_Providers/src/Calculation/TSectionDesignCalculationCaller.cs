/*
 * Sends a T-section design input to the calculation kernel as a binary message and reads the reply
 * as a list of section results. It uses the same serialize-then-read steps as the sheet pile
 * caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Serialization;
using ScageBusinessLibrary.Results.Design;
using SydeNo.InterProcessCommunication.UserInterface;

namespace Providers.Calculation
{
    public class TSectionDesignCalculationCaller : KernelCallerService<ITSectionDesignCalculationInput, List<ISectionResults>>, IDesignCalculationCaller
    {
        public TSectionDesignCalculationCaller(SaveResultsParameters saveResultsParameters, ITSectionDesignCalculationInput input, Action<Double> receiveAdvancement) : base(saveResultsParameters, input, receiveAdvancement)
        {
        }

        public override byte[] GetMessageFromInput()
        {
            using var memoryStream = new MemoryStream();
            using (var writer = new BinaryWriter(memoryStream))
            {
                SerializationUtils.Serialize(_input, writer);
            }
            return memoryStream.ToArray();
        }

        protected override List<ISectionResults> GetOutputFromString(BinaryReader reader)
        {
            List<ISectionResults> results = [];
            // A leading Int32 gives the number of result records, so a count of zero yields an
            // empty list.
            int nbItems = reader.ReadInt32();
            for (int i = 0; i < nbItems; i++)
            {
                // Each entry is read with the rectangular-section results deserializer, so
                // T-section replies use that record layout.
                results.Add(SerializationUtils.DeSerializeDesignRectangularSectionResults(reader));
            }
            return results;
        }

        /// <summary>
        /// Version 1 is declared for both directions, where the sheet pile caller declares 0.
        /// </summary>
        public override int OutputProtocolVersion => 1;

        public override int InputProtocolVersion => 1;
    }
}
