/*
 * Writes a complete validation report document: an XML declaration, then a root "report" element
 * with run metadata and counts, then every project. Each project's serializer nests its cases and
 * values below it.
 */
using AutomaticValidation;
using AutomaticValidation.Entites;
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Providers.Files;

internal class ReportValidationSerializer : ISerializerProxy<ReportValidation>
{
    public ReportValidation Value { get; set; } = null!;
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
        // The declaration must be the writer's first output, so the writer must not have written
        // anything yet, and this report cannot be nested inside another element.
        writer.WriteStartDocument();
        writer.WriteStartElement("report");
        writer.WriteAttributeString("softwareName", Value.SoftwareName);
        writer.WriteAttributeString("softwareVersion", Value.Version);
        writer.WriteAttributeString("kernelHash", Value.KernelHash);
        writer.WriteAttributeString("pathToValidate", Value.PathToValidate);
        // Times are written as Unix milliseconds; for example, an instant one second after the
        // epoch in UTC gives "1000". A DateTime that is not UTC is first converted using the local
        // offset.
        writer.WriteAttributeString("startTime", new DateTimeOffset(Value.StartDate).ToUnixTimeMilliseconds().ToString());
        writer.WriteAttributeString("stopTime", new DateTimeOffset(Value.EndDate).ToUnixTimeMilliseconds().ToString());
        writer.WriteAttributeString("projectCount", Value.ProjectCount.ToString());
        writer.WriteAttributeString("caseCount", Value.CaseCount.ToString());
        writer.WriteAttributeString("anomalyCount", Value.AnomalyCount.ToString());
        foreach (ProjectValidation project in Value.Projects)
        {
            project.GetSerializerProxy().WriteXml(writer);
        }
        writer.WriteEndElement();
        writer.WriteEndDocument();
    }
}
