/*
 * Saves a transversal zone as attributes on the caller's open element plus a Ring child written by
 * the ring's own proxy, with the folding added by name on that child, and restores them into the
 * existing Value. Only existing objects are refilled: the ring is never created here, and the
 * folding is looked up by name through IRingFoldingProvider.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using CommonServiceLocator;
using ScageBusinessLibrary.CircularCage;

namespace Providers.Files;

/// <summary>
/// Writes a circular transversal zone (top level and spacing in meters, number of rings per
/// level) and its ring, with the ring folding by name. fromItem is the zone's own element.
/// </summary>
public class CircularTransversalZoneSerializer : ISerializerProxy<ICircularTransversalZone>, IXmlSerializable
{
    public ICircularTransversalZone Value { get; set; }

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
        // Lengths are written in meters with invariant culture, so 0.15 m gives "0.15".
        writer.WriteAttributeString("Ztop", Value.Ztop.Meters.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("Spacing", Value.Spacing.Meters.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("NumberOfBars", Value.NumberOfBars.ToString(CultureInfo.InvariantCulture));

        if (Value.Ring != null)
        {
            writer.WriteStartElement("Ring");
            Value.Ring.GetSerializerProxy().WriteXml(writer);
            if (Value.Ring.Folding != null)
            {
                // This attribute follows the ring proxy's output, which works only while that
                // proxy writes attributes alone, because an XmlWriter rejects attributes after
                // child content.
                writer.WriteAttributeString("Folding", Value.Ring.Folding.Name);
            }
            writer.WriteEndElement();
        }
    }

    public void ContinueDeserialization(XElement fromItem)
    {
        Value.Ztop = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("Ztop", Value.Ztop.Meters));
        Value.Spacing = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("Spacing", Value.Spacing.Meters));
        Value.NumberOfBars = fromItem.IntAttributeValue("NumberOfBars", Value.NumberOfBars);

        var ring = fromItem.XPathSelectElement("Ring");
        // With no current Ring, the saved ring is ignored, folding included.
        if (ring != null && Value.Ring != null)
        {
            Value.Ring.GetSerializerProxy().ContinueDeserialization(ring);
            var folding = ring.StringAttributeValue("Folding", null);
            // Without a Folding attribute the current folding is kept.
            if (folding != null)
            {
                Value.Ring.Folding = ServiceLocator.Current.GetInstance<IRingFoldingProvider>().GetFoldingByName(folding);
            }
        }
    }
}
