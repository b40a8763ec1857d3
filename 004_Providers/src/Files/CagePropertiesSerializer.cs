/*
 * Reads and writes rectangular cage dimensions as XML attributes, with lengths given in meters.
 * WriteXml puts seven attributes on an element that the caller has already opened, and formats
 * them in the invariant culture. ReadXml is not supported, so loading goes through
 * ContinueDeserialization. It finds a CageProperties child under the given element and reassigns
 * each property from the attribute, passing the current value as the default argument. Value must
 * be set before either call, because both methods read from it.
 */
using ScageBusinessLibrary.RectangularCage;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    public class CagePropertiesSerializer 
        : ISerializerProxy<ICageProperties>, IXmlSerializable
    {
        public ICageProperties Value { get; set; }

        public void ContinueDeserialization(XElement fromItem)
        {
            // The XPath is relative, so only a direct child named CageProperties of fromItem is
            // matched; the first match is used.
            XElement item = fromItem.XPathSelectElement("CageProperties");

            // If there is no CageProperties element, Value keeps every property it already had.
            if ( item == null ) return;

            Value.Width = UnitsNet.Length.FromMeters( item.DoubleAttributeValue("Width", Value.Width.Meters));
            Value.Thickness = UnitsNet.Length.FromMeters( item.DoubleAttributeValue("Thickness", Value.Thickness.Meters));
            Value.MaxElementLength = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("MaxElementLength", Value.MaxElementLength.Meters));
            Value.MaxLongitudinalBarLength = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("MaxLongitudinalBarLength", Value.MaxLongitudinalBarLength.Meters));
            // The attribute is named MinZoneDistance, not after the property, and must stay the
            // same as the name written in WriteXml.
            Value.MinimalDistanceBetweenTransversalZoneLevels = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("MinZoneDistance", Value.MinimalDistanceBetweenTransversalZoneLevels.Meters));
            Value.MinimumDistanceBetweenBarBeds = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("MinimumDistanceBetweenBarBeds", Value.MinimumDistanceBetweenBarBeds.Meters));
            Value.NumberOfBarEndsToBeChecked = item.IntAttributeValue("NumberOfBarEndsToBeChecked", Value.NumberOfBarEndsToBeChecked);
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
            // The invariant culture always writes '.' as the decimal separator, so a file saved on
            // one locale reads back the same on another.
            writer.WriteAttributeString("Width", Value.Width.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Thickness", Value.Thickness.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MaxLongitudinalBarLength",Value.MaxLongitudinalBarLength.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MaxElementLength", Value.MaxElementLength.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MinZoneDistance", Value.MinimalDistanceBetweenTransversalZoneLevels.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MinimumDistanceBetweenBarBeds", Value.MinimumDistanceBetweenBarBeds.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("NumberOfBarEndsToBeChecked", Value.NumberOfBarEndsToBeChecked.ToString(CultureInfo.InvariantCulture));
        }
    }
}
