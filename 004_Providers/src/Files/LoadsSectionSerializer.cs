/*
 * Saves and restores the loads at one level. The level goes in an attribute of the caller's
 * element, and each limit state's torsor goes in its own child element through the torsor's
 * serializer proxy. The level attribute is written before any child because an XmlWriter accepts
 * no attributes after element content.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using CommonServiceLocator;
using ScageBusinessLibrary.Loads;

namespace Providers.Files
{
    /// <summary>
    /// Writes the level in meters and the ULS and SLS torsors as Uls and Sls child elements.
    /// fromItem is the loads section's own element.
    /// </summary>
    public class LoadsSectionSerializer : ISerializerProxy<ILoadsSection>, IXmlSerializable
    {
        public ILoadsSection Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void WriteXml(XmlWriter writer)
        {
            // Example: a level of -3.5 m is written as -3.5 and read back with Length.FromMeters.
            writer.WriteAttributeString("Level", Value.Level.Meters.ToString(CultureInfo.InvariantCulture));

            if (Value.Uls != null)
            {
                writer.WriteStartElement("Uls");
                Value.Uls.GetSerializerProxy().WriteXml(writer);
                writer.WriteEndElement();
            }

            if (Value.Sls != null)
            {
                writer.WriteStartElement("Sls");
                Value.Sls.GetSerializerProxy().WriteXml(writer);
                writer.WriteEndElement();
            }
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void ContinueDeserialization(XElement fromItem)
        {
            Value.Level = Length.FromMeters(fromItem.DoubleAttributeValue("Level", Value.Level.Meters));

            var uls = fromItem.XPathSelectElement("Uls");
            if (uls != null)
            {
                // Unlike the nested reads in DesignParametersSerializer, a missing torsor is
                // created from the service locator when the file has its element, so its data is
                // not dropped; an existing torsor is filled in place.
                Value.Uls ??= ServiceLocator.Current.GetInstance<ITorsor>();
                Value.Uls.GetSerializerProxy().ContinueDeserialization(uls);
            }

            var sls = fromItem.XPathSelectElement("Sls");
            if (sls != null)
            {
                Value.Sls ??= ServiceLocator.Current.GetInstance<ITorsor>();
                Value.Sls.GetSerializerProxy().ContinueDeserialization(sls);
            }
        }
    }
}
