/*
 * Decodes the byte array stored under calculation number 4 for a case into one circular result
 * object, passing a flag chosen at construction through to the deserializer.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Serialization;

namespace Providers.Files.Results
{
    [ExcludeFromCodeCoverage]
    public class Module1CircularFileResultProvider : ScageFileResultProvider<IModule1CircularResults>
    {
        /// <summary>
        /// Set once in the constructor, where it defaults to true, and passed unchanged to the
        /// deserializer on every read.
        /// </summary>
        private readonly bool _getCageResult;

        public Module1CircularFileResultProvider(string filePath, System.Guid caseId, bool getCageResult = true) : base(filePath,caseId)
        {
            _getCageResult = getCageResult;
        }
        
        public override int CalculationNumber => 4;

        protected override IModule1CircularResults GetOutputFromStream(byte[] binaryResult)
        {
            using (var binaryRead = new BinaryReader(new MemoryStream(binaryResult)))
            {
                return SerializationUtils.DeSerializeModule1CircularResults(binaryRead, _getCageResult);
            }
        }
    }
}
