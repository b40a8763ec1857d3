/*
 * Reads circular load section results for one case from the LiteDB result file opened by the base
 * class. The base class fetches the byte array stored under calculation number 3. This class turns
 * that array into a list by reading an Int32 count and then that many records from the same
 * reader.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Serialization;

namespace Providers.Files.Results
{
    [ExcludeFromCodeCoverage]
    public class CircularFileResultProvider : ScageFileResultProvider<List<ICircularLoadSectionResult>>
    {
        public override int CalculationNumber => 3;

        public CircularFileResultProvider(string filePath, System.Guid caseId) : base(filePath,caseId)
        {
        }

        protected override List<ICircularLoadSectionResult> GetOutputFromStream(byte[] binaryResult)
        {
            var results = new List<ICircularLoadSectionResult>();
            using (var binaryRead = new BinaryReader(new MemoryStream(binaryResult)))
            {
                // The count prefix drives the loop; a stored count of 0 gives an empty list, not
                // null.
                var count = binaryRead.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    results.Add(SerializationUtils.DeSerializeCircularLoadSectionResults(binaryRead,true,true));
                }

                return results;
            }
        }
    }
}
