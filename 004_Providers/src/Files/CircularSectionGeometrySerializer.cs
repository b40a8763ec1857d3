/*
 * Saves and restores the section diameter of an existing Value as one attribute in meters, written
 * on the caller's open element and read from the named child of the element passed in.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using ScageBusinessLibrary.CalcParameters;

namespace Providers.Files;

/// <summary>
/// Writes the diameter in meters; reading starts from the CircularSectionGeometry child of the
/// given element.
/// </summary>
public class CircularSectionGeometrySerializer : ISerializerProxy<ICircularSectionGeometry>, IXmlSerializable
{
    public ICircularSectionGeometry Value { get; set; }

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
        // Invariant culture writes "1.2" for a 1.2 m diameter on any locale.
        writer.WriteAttributeString("Diameter", Value.Diameter.Meters.ToString(CultureInfo.InvariantCulture));
    }

    public void ContinueDeserialization(XElement fromItem)
    {
        var item = fromItem.XPathSelectElement("CircularSectionGeometry");
        if (item == null)
        {
            // Without that child the current diameter is kept.
            return;
        }

        Value.Diameter = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("Diameter", Value.Diameter.Meters));
    }
}
