/*
 * Reads the T-section design results stored under calculation number 7 for a case. The byte array
 * is an Int32 count followed by that many records, decoded with the same section deserializer that
 * the rectangular provider uses.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Serialization;

namespace Providers.Files.Results
{
    [ExcludeFromCodeCoverage]
    public class TSectionFileResultProvider : ScageFileResultProvider<List<ISectionResults>>
    {
        public override int CalculationNumber => 7;

        public TSectionFileResultProvider(string filePath, System.Guid caseId): base(filePath,caseId)
        {
        }

        protected override List<ISectionResults> GetOutputFromStream(byte[] binaryResult)
        {
            var results = new List<ISectionResults>();
            using (var binaryRead = new BinaryReader(new MemoryStream(binaryResult)))
            {
                // A count of 0 gives an empty list; each iteration reads exactly one record from
                // the shared reader.
                var count = binaryRead.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    results.Add(SerializationUtils.DeSerializeDesignRectangularSectionResults(binaryRead));
                }

                return results;
            }
        }
    }
}
