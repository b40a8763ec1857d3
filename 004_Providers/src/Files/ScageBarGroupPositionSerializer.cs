/*
 * Saves a bar group's left position and distance from the side as meter attributes, and reads them
 * back onto the same object.
 */
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using ScageBusinessLibrary.RectangularCage;

namespace Providers.Files;

public class ScageBarGroupPositionSerializer : ISerializerProxy<IBarGroupPosition>, IXmlSerializable
{
    public IBarGroupPosition Value { get; set; }

    public XmlSchema? GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        throw new NotSupportedException();
    }

    public void WriteXml(XmlWriter writer)
    {
        // InvariantCulture keeps the decimal point fixed, so 0.05 is written as "0.05" whatever
        // the machine's locale.
        writer.WriteAttributeString("LeftPosition", Value.LeftPosition.Meters.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("DistanceFromSide", Value.DistanceFromSide.Meters.ToString(CultureInfo.InvariantCulture));
    }

    public void ContinueDeserialization(XElement fromItem)
    {
        // Each value falls back to its current meters when its attribute is missing, so a partial
        // element changes only what it names.
        Value.LeftPosition = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("LeftPosition", Value.LeftPosition.Meters));
        Value.DistanceFromSide = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("DistanceFromSide", Value.DistanceFromSide.Meters));
    }
}
