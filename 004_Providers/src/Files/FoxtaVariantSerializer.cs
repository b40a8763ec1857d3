/*
 * Writes an IFoxtaVariant as attributes on the current element and copies those attributes back
 * onto an existing instance. Value must be set before either method runs. ContinueDeserialization
 * only updates fields and never creates objects.
 */
using CommonServiceLocator;
using ScageBusinessLibrary.Phasage;
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    public class FoxtaVariantSerializer : ISerializerProxy<IFoxtaVariant>, IXmlSerializable
    {
        public IFoxtaVariant Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("Name", Value.Name);
            writer.WriteAttributeString("Serial", Value.Serial.ToString(CultureInfo.InvariantCulture));
            // The four pile attributes appear only when a pile is attached; its coordinates are in
            // meters, written with the invariant culture.
            if (Value.GroupiePile != null)
            {
                writer.WriteAttributeString("GroupiePileName", Value.GroupiePile.Name);
                writer.WriteAttributeString("GroupiePileX", Value.GroupiePile.X.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("GroupiePileY", Value.GroupiePile.Y.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("GroupiePileZ", Value.GroupiePile.Z.Meters.ToString(CultureInfo.InvariantCulture));
            }
            // LoadCase is stored under the attribute name LoadNumber, and ContinueDeserialization
            // reads it back under that name.
            writer.WriteAttributeString("LoadNumber", Value.LoadCase.ToString(CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// Loading goes through ContinueDeserialization instead.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }
        public void ContinueDeserialization(XElement fromItem)
        {
            Value.Name = fromItem.StringAttributeValue("Name", Value.Name);
            Value.Serial = fromItem.IntAttributeValue("Serial", Value.Serial);
            // Pile fields are read only into a pile that Value already holds. If Value has no
            // pile, the pile attributes in the file are ignored and no pile is created.
            if (Value.GroupiePile != null)
            {
                Value.GroupiePile.Name = fromItem.StringAttributeValue("GroupiePileName", Value.GroupiePile.Name);
                Value.GroupiePile.X = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("GroupiePileX", Value.GroupiePile.X.Meters));
                Value.GroupiePile.Y = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("GroupiePileY", Value.GroupiePile.Y.Meters));
                Value.GroupiePile.Z = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("GroupiePileZ", Value.GroupiePile.Z.Meters));
            }
            Value.LoadCase = fromItem.IntAttributeValue("LoadNumber", Value.LoadCase);
        }
    }
}
