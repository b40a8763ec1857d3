/*
 * Reads the rectangular section design results stored under calculation number 0 for a case. The
 * byte array is an Int32 count followed by that many section records, which are decoded in order
 * into a list.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Serialization;

namespace Providers.Files.Results
{
    [ExcludeFromCodeCoverage]
    public class RectangularFileResultProvider : ScageFileResultProvider<List<ISectionResults>>
    {
        public override int CalculationNumber => 0;

        public RectangularFileResultProvider(string filePath, System.Guid caseId) : base(filePath,caseId)
        {
        }

        protected override List<ISectionResults> GetOutputFromStream(byte[] binaryResult)
        {
            var results = new List<ISectionResults>();
            using (var binaryRead = new BinaryReader(new MemoryStream(binaryResult)))
            {
                // The count prefix drives the loop, so a count of 0 yields an empty list rather
                // than null.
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
