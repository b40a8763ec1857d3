/*
 * Writes an interaction diagram segment as a Segment child with one Point per diagram point, N in
 * meganewtons and M in meganewton-meters. ContinueDeserialization reads such a child back into
 * Value.
 */
using CommonServiceLocator;
using ScageBusinessLibrary.Results.Circular;
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    public class InteractionDiagramSegmentSerializer : ISerializerProxy<IInteractionDiagramSegment>, IXmlSerializable
    {
        public IInteractionDiagramSegment Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }
        public void WriteXml(XmlWriter writer)
        {
            // The Segment element is opened here, so the caller supplies only the enclosing
            // element.
            writer.WriteStartElement("Segment");
            foreach (var item in Value.Points)
            {
                writer.WriteStartElement("Point");
                writer.WriteAttributeString("N", item.N.Meganewtons.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("M", item.M.MeganewtonMeters.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }
        public void ContinueDeserialization(XElement fromItem)
        {
            XElement fromSegmentElement = fromItem.XPathSelectElement("Segment");
            if (fromSegmentElement != null)
            {
                // Points are appended to the existing Points list in file order. Each point is a
                // new instance from ServiceLocator, whose own N and M are passed as fallbacks when
                // an attribute is read.
                foreach (XElement pointElement in fromSegmentElement.Elements("Point"))
                {
                    ScageBusinessLibrary.Loads.IResistantResultantTorsor point = ServiceLocator.Current.GetInstance<ScageBusinessLibrary.Loads.IResistantResultantTorsor>();
                    point.N = UnitsNet.Force.FromMeganewtons(pointElement.DoubleAttributeValue("N", point.N.Meganewtons));
                    point.M = UnitsNet.Torque.FromMeganewtonMeters(pointElement.DoubleAttributeValue("M", point.M.MeganewtonMeters));
                    Value.Points.Add(point);
                }
            }
        }
    }
}
