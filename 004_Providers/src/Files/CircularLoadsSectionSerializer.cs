/*
 * Saves and restores one circular load section: the number and level as attributes, and the ULS
 * and SLS torsors as child elements written only when set. Reading fills the existing Value. A
 * missing torsor is created from the service locator, and a torsor is left untouched when the file
 * has no element for it.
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
    /// Writes the number, the level in meters and the two torsors as UlsTorsor and SlsTorsor child
    /// elements. fromItem is the loads section's own element.
    /// </summary>
    public class CircularLoadsSectionSerializer : ISerializerProxy<ICircularLoadsSection>, IXmlSerializable
    {
        public ICircularLoadsSection Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void WriteXml(XmlWriter writer)
        {
            // The invariant culture keeps the decimal point the same across machines. The level is
            // stored in meters, so a 2.5 m level is written as 2.5.
            writer.WriteAttributeString("Number", Value.Number.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Level", Value.Level.Meters.ToString(CultureInfo.InvariantCulture));

            if (Value.UlsTorsor != null)
            {
                writer.WriteStartElement("UlsTorsor");
                Value.UlsTorsor.GetSerializerProxy().WriteXml(writer);
                writer.WriteEndElement();
            }

            if (Value.SlsTorsor != null)
            {
                writer.WriteStartElement("SlsTorsor");
                Value.SlsTorsor.GetSerializerProxy().WriteXml(writer);
                writer.WriteEndElement();
            }
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void ContinueDeserialization(XElement fromItem)
        {
            // The current values are passed as defaults for missing attributes.
            Value.Number = fromItem.IntAttributeValue("Number", Value.Number);
            Value.Level = Length.FromMeters(fromItem.DoubleAttributeValue("Level", Value.Level.Meters));

            var uls = fromItem.XPathSelectElement("UlsTorsor");
            if (uls != null)
            {
                Value.UlsTorsor ??= ServiceLocator.Current.GetInstance<ICircularTorsor>();
                // Each torsor's proxy reads its own child element, not the section's element.
                Value.UlsTorsor.GetSerializerProxy().ContinueDeserialization(uls);
            }

            var sls = fromItem.XPathSelectElement("SlsTorsor");
            if (sls != null)
            {
                Value.SlsTorsor ??= ServiceLocator.Current.GetInstance<ICircularTorsor>();
                Value.SlsTorsor.GetSerializerProxy().ContinueDeserialization(sls);
            }
        }
    }
}
