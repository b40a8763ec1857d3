/*
 * Wraps a class-typed value for XML serialization and can resume deserialization from an XElement.
 */
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Providers.Files
{
    public interface ISerializerProxy<TInstanceType> : IXmlSerializable where TInstanceType : class
    {
        TInstanceType Value { get; set; }
        void ContinueDeserialization(XElement fromItem);
    }
}
