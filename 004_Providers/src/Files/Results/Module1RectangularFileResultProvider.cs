/*
 * Reads the phase results stored under calculation number 1 for a case. The byte array is an Int32
 * count followed by that many phase records, which are read in order from one reader into a list.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Serialization;

namespace Providers.Files.Results
{
    [ExcludeFromCodeCoverage]
    public class Module1RectangularFileResultProvider : ScageFileResultProvider<List<IPhaseResult>>
    {
        public override int CalculationNumber => 1;

        public Module1RectangularFileResultProvider(string filePath, System.Guid caseId): base(filePath,caseId)
        {
        }

        protected override List<IPhaseResult> GetOutputFromStream(byte[] binaryResult)
        {
            var results = new List<IPhaseResult>();
            using (var binaryRead = new BinaryReader(new MemoryStream(binaryResult)))
            {
                // A stored count of 0 gives an empty list; the list is only null when the base
                // class finds no record at all.
                var count = binaryRead.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    results.Add(SerializationUtils.DeSerializePhaseResult(binaryRead));
                }

                return results;
            }
        }
    }
}
