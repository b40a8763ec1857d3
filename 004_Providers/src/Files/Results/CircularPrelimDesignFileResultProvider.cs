/*
 * Decodes the byte array that the base class finds under calculation number 5 for a case into one
 * preliminary design result, using a single deserializer call over an in-memory stream.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Serialization;

namespace Providers.Files.Results
{
    [ExcludeFromCodeCoverage]
    public class CircularPrelimDesignFileResultProvider : ScageFileResultProvider<IModule1CircularPreliminaryDesignResults>
    {
        public CircularPrelimDesignFileResultProvider(string filePath, System.Guid caseId) : base(filePath,caseId)
        {
        }
        
        /// <summary>
        /// Forms the middle part of the record key, e.g. "{caseId}_5".
        /// </summary>
        public override int CalculationNumber => 5;

        protected override IModule1CircularPreliminaryDesignResults GetOutputFromStream(byte[] binaryResult)
        {
            using (var binaryRead = new BinaryReader(new MemoryStream(binaryResult)))
            {
                return SerializationUtils.DeserializeModule1CircularPreliminaryDesignResults(binaryRead);
            }
        }
    }
}
