/*
 * Decodes the byte array stored under calculation number 2 for a case into one cage result, using
 * a single deserializer call over an in-memory stream.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Serialization;

namespace Providers.Files.Results
{
    [ExcludeFromCodeCoverage]
    public class RectangularCageFileResultProvider : ScageFileResultProvider<IRectangularCageResults>
    {
        public RectangularCageFileResultProvider(string filePath, System.Guid caseId) : base(filePath,caseId)
        {
        }
        
        public override int CalculationNumber => 2;

        protected override IRectangularCageResults GetOutputFromStream(byte[] binaryResult)
        {
            using (var binaryRead = new BinaryReader(new MemoryStream(binaryResult)))
            {
                return SerializationUtils.DeSerializeCageResult(binaryRead);
            }
        }
    }
}
