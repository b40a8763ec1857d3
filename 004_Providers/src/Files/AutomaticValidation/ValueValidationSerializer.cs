/*
 * Writes one ValueValidation as a self-closing "value" element with five attributes. The case
 * serializer calls it once for each value while it writes a "case" element.
 */
using AutomaticValidation;
using AutomaticValidation.Entites;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Providers.Files.AutomaticValidation;
public class ValueValidationSerializer : ISerializerProxy<ValueValidation>
{
    public ValueValidation Value { get; set; } = null!;
    public void ContinueDeserialization(XElement fromItem)
    {
        throw new System.NotImplementedException();
    }

    public XmlSchema GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        throw new System.NotImplementedException();
    }

    public void WriteXml(XmlWriter writer)
    {
        writer.WriteStartElement("value");
        // The name is trimmed before it is written, while reference and current are written as
        // stored.
        writer.WriteAttributeString("name", Value.Name.Trim());
        writer.WriteAttributeString("reference", Value.Reference);
        writer.WriteAttributeString("current", Value.Current);
        writer.WriteAttributeString("error", Value.Error.ToString());
        // Only EnumValid.Ok writes "OK", and every other status writes "NOK".
        writer.WriteAttributeString("status", Value.Status == EnumValid.Ok ? "OK" : "NOK");
        writer.WriteEndElement();
    }
}
