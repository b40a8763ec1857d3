/*
 * Saves a rectangular section's thickness and width in meters and restores them from a
 * RectangularSectionGeometry child element.
 */
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using ScageBusinessLibrary.CalcParameters;

namespace Providers.Files;

public class RectangularSectionGeometrySerializer : ISerializerProxy<IRectangularSectionGeometry>, IXmlSerializable
{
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
        // These are written as attributes of the element the caller opened. The reader expects
        // that element to be a child named RectangularSectionGeometry under the element it is
        // given.
        writer.WriteAttributeString("Thickness", Value.Thickness.Meters.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("Width", Value.Width.Meters.ToString(CultureInfo.InvariantCulture));
    }
    #region ISerializerProxy<IRectangularSectionGeometry> Members

    public IRectangularSectionGeometry Value { get; set; }

    public void ContinueDeserialization(XElement fromItem)
    {
        var item = fromItem.XPathSelectElement("RectangularSectionGeometry");

        // With no such child, the geometry keeps its current thickness and width.
        if (item == null)
        {
            // Normalement l'item devrait être toujours créé
            return;
        }

        // Each attribute falls back to the current value in meters, so a partial element changes
        // only what it names.
        Value.Thickness = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("Thickness", Value.Thickness.Meters));
        Value.Width = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("Width", Value.Width.Meters));
    }

    #endregion
}
