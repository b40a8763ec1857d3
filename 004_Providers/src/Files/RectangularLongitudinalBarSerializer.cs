/*
 * Stores one longitudinal bar of a rectangular cage as four attributes on the caller's element and
 * restores them from a parsed element.
 */
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using CommonServiceLocator;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Shared;

namespace Providers.Files;

public class RectangularLongitudinalBarSerializer : ISerializerProxy<IRectangularLongitudinalBar>, IXmlSerializable
{
    public IRectangularLongitudinalBar Value { get; set; }


    public XmlSchema? GetSchema()
    {
        return null;
    }

    public void WriteXml(XmlWriter writer)
    {
        writer.WriteAttributeString("Ztop", Value.Ztop.Meters.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("Zbottom", Value.Zbottom.Meters.ToString(CultureInfo.InvariantCulture));
        // The bar type is kept by name only and resolved back through IBarTypeProvider on read.
        // The name must therefore be one the provider knows.
        writer.WriteAttributeString("BarType", Value.BarType.Name);
        writer.WriteAttributeString("PositionCode", Value.PositionCode);
    }

    public void ReadXml(XmlReader reader)
    {
        throw new NotSupportedException();
    }

    public void ContinueDeserialization(XElement item)
    {
        // Without its attribute, the position code falls back to "L" and the bar type to "HA16".
        // The two levels fall back to their current values in meters.
        Value.PositionCode = item.StringAttributeValue("PositionCode", "L");
        Value.Ztop = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("Ztop", Value.Ztop.Meters));
        Value.Zbottom = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("Zbottom", Value.Zbottom.Meters));
        Value.BarType = ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName(item.StringAttributeValue("BarType", "HA16"));
    }
}
