/*
 * Writes one CaseValidation as a "case" element with its name and status. It then nests one
 * "value" element for each entry of Values, each written by that value's own serializer proxy.
 */
using AutomaticValidation;
using AutomaticValidation.Entites;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Providers.Files;
public class CaseValidationSerializer : ISerializerProxy<CaseValidation>
{
    public CaseValidation Value { get; set; } = null!;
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
        writer.WriteStartElement("case");
        writer.WriteAttributeString("name", Value.Name);
        writer.WriteAttributeString("status", Value.Status == EnumValid.Ok ? "OK" : "NOK");
        // Children appear in the enumeration order of Values, and an empty collection leaves a
        // case element with only its attributes.
        foreach (ValueValidation v in Value.Values)
        {
            v.GetSerializerProxy().WriteXml(writer);
        }
        writer.WriteEndElement();
    }
}
