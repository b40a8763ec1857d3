/*
 * Decodes the byte array that the base class finds under calculation number 6 for a case into one
 * interaction diagram result, using a single deserializer call over an in-memory stream.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Serialization;

namespace Providers.Files.Results
{
    [ExcludeFromCodeCoverage]
    public class CircularInteractionDiagramFileResultProvider : ScageFileResultProvider<IModule1CircularInteractionDiagramResults>
    {
        public CircularInteractionDiagramFileResultProvider(string filePath, System.Guid caseId) : base(filePath,caseId)
        {
        }
        
        /// <summary>
        /// Forms the middle part of the record key, e.g. "{caseId}_6" or "{caseId}_6_{envelope}".
        /// </summary>
        public override int CalculationNumber => 6;

        protected override IModule1CircularInteractionDiagramResults GetOutputFromStream(byte[] binaryResult)
        {
            using (var binaryRead = new BinaryReader(new MemoryStream(binaryResult)))
            {
                return SerializationUtils.DeserializeModule1CircularInteractionDiagramResults(binaryRead);
            }
        }
    }
}
