/*
 * Turns a steel sheet pile calculation input into a byte message for the calculation kernel, and
 * reads the kernel's binary reply back into a list of sheet pile results. It builds on
 * KernelCallerService, whose constructor receives the input, the save parameters and the progress
 * callback. Both directions go through SerializationUtils.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Serialization;
using ScageBusinessLibrary.SheetPile;
using SydeNo.InterProcessCommunication.UserInterface;

namespace Providers.Calculation
{
    public class SteelSheetPileCalculationCaller : KernelCallerService<ISteelSheetPileCalculationInput, List<ISteelSheetPileResults>>, IDesignCalculationCaller
    {
        /// constructor
        public SteelSheetPileCalculationCaller(SaveResultsParameters saveParameters, ISteelSheetPileCalculationInput input, Action<Double> receiveAdvancement) : base(saveParameters, input, receiveAdvancement)
        {
        }

        #region ICalculationCaller

        /// <summary>
        /// Serializes the input into a binary message for the calculation kernel
        /// </summary>
        /// <returns></returns>
        public override byte[] GetMessageFromInput()
        {
            using var memoryStream = new MemoryStream();
            // The writer is disposed before ToArray so that its buffered bytes reach the stream.
            // Disposing it also closes the MemoryStream, but ToArray still works on a closed
            // MemoryStream.
            using (var writer = new BinaryWriter(memoryStream))
            {
                SerializationUtils.Serialize(_input, writer);
            }
            return memoryStream.ToArray();
        }
        #endregion

        /// <summary>
        /// Read the serialized results of the calculation.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        protected override List<ISteelSheetPileResults> GetOutputFromString(BinaryReader reader)
        {
            List<ISteelSheetPileResults> results = [];
            // The reply starts with an Int32 count, followed by that many serialized results. A
            // count of zero, or a negative count, skips the loop and returns an empty list.
            int nbItems = reader.ReadInt32();
            for (int i = 0; i < nbItems; i++)
            {
                results.Add(SerializationUtils.DeSerializeSteelSheetPileResults(reader)); ;
            }
            return results;
        }

        /// <summary>
        /// This is an explicit implementation of the rectangular-design Output member. Reading it
        /// always throws, because this caller yields sheet pile results instead.
        /// </summary>
        List<ISectionResults> IKernelCallerService<IRectangularDesignCalculationInput, List<ISectionResults>>.Output => throw new NotSupportedException();

        /// <summary>
        /// Both protocol versions are 0 here, while the T-section caller declares 1.
        /// </summary>
        public override int OutputProtocolVersion => 0;

        public override int InputProtocolVersion => 0;
    }
}
