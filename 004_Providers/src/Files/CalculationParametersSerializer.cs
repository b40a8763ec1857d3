/*
 * Saves calculation parameters as the section type and project type attributes, followed by three
 * nested geometry elements. Each geometry element is filled by that geometry's own serializer
 * proxy. Loading happens in ContinueDeserialization on a CalculationParameters child. The element
 * found there is then passed to each geometry proxy, so those proxies search inside it.
 */
using ScageBusinessLibrary.CalcParameters;
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    public class CalculationParametersSerializer 
        : ISerializerProxy<ICalculationParameters>,IXmlSerializable
    {
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Enum values are written by name, which is the text that EnumAttributeValue later
            // parses.
            writer.WriteAttributeString("SectionType", Value.SectionType.ToString());
            writer.WriteAttributeString("ProjectType", Value.ProjectType.ToString());

            // WriteXml on each proxy writes only into the element opened here, and the matching
            // WriteEndElement closes it.
            writer.WriteStartElement("RectangularSectionGeometry");
            Value.RectangularSectionGeometry.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("CircularSectionGeometry");
            Value.CircularSectionGeometry.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("TSectionGeometry");
            Value.TSectionGeometry.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }

        public ICalculationParameters Value { get; set; }

        public void ContinueDeserialization(XElement fromItem)
        {
            XElement item = fromItem.XPathSelectElement("CalculationParameters");

            if ( item == null ) return;

            Value.SectionType = item.EnumAttributeValue("SectionType", Value.SectionType);
            // SectionType falls back to its current value, but ProjectType always falls back to
            // DetailedDesign, whatever it held before.
            Value.ProjectType = item.EnumAttributeValue("ProjectType", ProjectType.DetailedDesign);

            // The found CalculationParameters element is passed, not fromItem, so each geometry
            // proxy looks up its own children inside it.
            Value.RectangularSectionGeometry.GetSerializerProxy().ContinueDeserialization(item);
            Value.CircularSectionGeometry.GetSerializerProxy().ContinueDeserialization(item);
            Value.TSectionGeometry.GetSerializerProxy().ContinueDeserialization(item);
        }
    }
}
