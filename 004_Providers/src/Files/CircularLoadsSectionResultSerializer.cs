/*
 * Saves and restores the result of one circular load section. The loads and the ULS and SLS
 * results are each written as a child element only when set, and are read back through their own
 * serializer proxies. On reading, a part missing on Value is created from the service locator
 * before it is filled. A part absent from the file is left as it is.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using CommonServiceLocator;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Circular;

namespace Providers.Files
{
    /// <summary>
    /// Writes the loads of a circular result and its ULS and SLS results as child elements.
    /// fromItem is the result's own element; the ULS and SLS readers find their own child.
    /// </summary>
    public class CircularLoadsSectionResultSerializer : ISerializerProxy<ICircularLoadSectionResult>, IXmlSerializable
    {
        public ICircularLoadSectionResult Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void WriteXml(XmlWriter writer)
        {
            // Each part is skipped when null, so reading such a file leaves that part of the
            // target untouched.
            if (Value.Loads != null)
            {
                writer.WriteStartElement("Loads");
                Value.Loads.GetSerializerProxy().WriteXml(writer);
                writer.WriteEndElement();
            }

            if (Value.UlsCircularResults != null)
            {
                writer.WriteStartElement("UlsCircularResults");
                Value.UlsCircularResults.GetSerializerProxy().WriteXml(writer);
                writer.WriteEndElement();
            }

            if (Value.SlsCircularResults != null)
            {
                writer.WriteStartElement("SlsCircularResults");
                Value.SlsCircularResults.GetSerializerProxy().WriteXml(writer);
                writer.WriteEndElement();
            }
        }

        public void ReadXml(XmlReader reader)
        {
            // Reading uses ContinueDeserialization on a parsed element instead.
            throw new NotSupportedException();
        }

        public void ContinueDeserialization(XElement fromItem)
        {
            var loads = fromItem.XPathSelectElement("Loads");
            if (loads != null)
            {
                Value.Loads ??= ServiceLocator.Current.GetInstance<ICircularLoadsSection>();
                // The loads reader is handed its Loads child rather than fromItem.
                Value.Loads.GetSerializerProxy().ContinueDeserialization(loads);
            }

            if (fromItem.XPathSelectElement("UlsCircularResults") != null)
            {
                Value.UlsCircularResults ??= ServiceLocator.Current.GetInstance<ICircularResultsUls>();
                // The presence check only decides whether to create and read. The whole result
                // element is then passed on, not the child.
                Value.UlsCircularResults.GetSerializerProxy().ContinueDeserialization(fromItem);
            }

            if (fromItem.XPathSelectElement("SlsCircularResults") != null)
            {
                Value.SlsCircularResults ??= ServiceLocator.Current.GetInstance<ICircularResultsSls>();
                Value.SlsCircularResults.GetSerializerProxy().ContinueDeserialization(fromItem);
            }
        }
    }
}
