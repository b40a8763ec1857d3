/*
 * Reads and writes circular cage limits as XML attributes in meters, using the invariant culture.
 * WriteXml puts three attributes on the element the caller has opened. ContinueDeserialization
 * reads them back from a CageProperties child, and ReadXml is not supported. Value must be set
 * before either method is called.
 */
using ScageBusinessLibrary.CircularCage;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    internal class CircularCagePropertiesSerializer 
        : ISerializerProxy<ICircularCageProperties>, IXmlSerializable
    {
        public ICircularCageProperties Value { get; set; }

        public void ContinueDeserialization(XElement fromItem)
        {
            // This looks up the same child name, CageProperties, that the rectangular cage
            // serializer uses.
            XElement item = fromItem.XPathSelectElement("CageProperties");

            // If there is no CageProperties element, all three lengths stay as they were.
            if ( item == null ) return;

            // Here the attribute names match the property names, unlike the rectangular
            // serializer's MinZoneDistance.
            Value.MaxLongitudinalBarLength = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("MaxLongitudinalBarLength", Value.MaxLongitudinalBarLength.Meters));
            Value.MinimalDistanceBetweenTransversalZoneLevels = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("MinimalDistanceBetweenTransversalZoneLevels", Value.MinimalDistanceBetweenTransversalZoneLevels.Meters));
            Value.MinimalDistanceWithWall = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("MinimalDistanceWithWall", Value.MinimalDistanceWithWall.Meters));
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new System.NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("MaxLongitudinalBarLength", Value.MaxLongitudinalBarLength.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MinimalDistanceBetweenTransversalZoneLevels", Value.MinimalDistanceBetweenTransversalZoneLevels.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MinimalDistanceWithWall", Value.MinimalDistanceWithWall.Meters.ToString(CultureInfo.InvariantCulture));
        }
    }
}
