/*
 * Writes one ProjectValidation as a "project" element with its path and status. It follows this
 * with one nested "case" element for each entry of Cases, in enumeration order.
 */
using AutomaticValidation;
using AutomaticValidation.Entites;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Providers.Files;
public class ProjectValidationSerializer : ISerializerProxy<ProjectValidation>
{
    public ProjectValidation Value { get; set; } = null!;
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
        writer.WriteStartElement("project");
        writer.WriteAttributeString("path", Value.Path);
        // Only EnumValid.Ok maps to "OK", and any other status becomes "NOK".
        writer.WriteAttributeString("status", Value.Status == EnumValid.Ok ? "OK" : "NOK");
        foreach (CaseValidation v in Value.Cases)
        {
            // Each case writes its own nested values in turn, so the project's whole subtree comes
            // out in one pass.
            v.GetSerializerProxy().WriteXml(writer);
        }
        writer.WriteEndElement();
    }
}
