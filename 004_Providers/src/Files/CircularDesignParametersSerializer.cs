/*
 * Saves and restores one circular calculation line. WriteXml writes its scalar values as
 * attributes and its loads, longitudinal bar and transversal zone as child elements through their
 * own serializer proxies, and ContinueDeserialization reads them back into the existing Value.
 * ReadXml is not supported, so this class reads only from an already parsed XElement. Value and
 * the geometry must be set before reading, because the geometry is passed on to the bar's
 * serializer from here.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using CommonServiceLocator;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Wall;

namespace Providers.Files;

/// <summary>
/// Writes one line of the circular calculator: name, situations, SLS stress in megapascals,
/// lengths in meters, the loads, and the longitudinal bar and transversal zone as child
/// elements. The bars are placed on CircularSectionGeometry, which the caller sets before
/// reading. fromItem is the line's own element.
/// </summary>
public class CircularDesignParametersSerializer : ISerializerProxy<ICircularDesignParameters>, IXmlSerializable
{
    public ICircularDesignParameters Value { get; set; }

    public ICircularSectionGeometry CircularSectionGeometry { get; set; }

    public XmlSchema? GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        // Reading goes through ContinueDeserialization instead, which works on an already parsed
        // element.
        throw new NotSupportedException();
    }

    public void WriteXml(XmlWriter writer)
    {
        // Numbers are written with the invariant culture so that a file reads back the same on
        // machines with other decimal separators. Enums are written by name.
        writer.WriteAttributeString("Number", Value.Number.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("Name", Value.Name);
        writer.WriteAttributeString("UlsSituation", Value.UlsSituation.ToString());
        writer.WriteAttributeString("SlsSituation", Value.SlsSituation.ToString());
        writer.WriteAttributeString("SlsSigma", Value.SlsSigma.Megapascals.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("PhiEq", Value.PhiEq.Meters.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("MinimalDistanceWithWall", Value.MinimalDistanceWithWall.Meters.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("WkMax", Value.WkMax.Meters.ToString(CultureInfo.InvariantCulture));

        // The Loads element is written even when the list is empty, so reading a file from this
        // writer always clears the loads.
        writer.WriteStartElement("Loads");
        foreach (var load in Value.Loads)
        {
            writer.WriteStartElement("CircularLoadsSection");
            load.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();

        if (Value.LongitudinalBar != null)
        {
            writer.WriteStartElement("LongitudinalBar");
            Value.LongitudinalBar.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }

        if (Value.TransversalZone != null)
        {
            writer.WriteStartElement("TransversalZone");
            Value.TransversalZone.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }
    }

    public void ContinueDeserialization(XElement fromItem)
    {
        // Each read passes the current value as the default for a missing attribute.
        Value.Number = fromItem.IntAttributeValue("Number", Value.Number);
        Value.Name = fromItem.StringAttributeValue("Name", Value.Name);
        Value.UlsSituation = fromItem.EnumAttributeValue("UlsSituation", Value.UlsSituation);
        Value.SlsSituation = fromItem.EnumAttributeValue("SlsSituation", Value.SlsSituation);
        Value.SlsSigma = UnitsNet.Pressure.FromMegapascals(fromItem.DoubleAttributeValue("SlsSigma", Value.SlsSigma.Megapascals));
        Value.PhiEq = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("PhiEq", Value.PhiEq.Meters));
        Value.MinimalDistanceWithWall = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("MinimalDistanceWithWall", Value.MinimalDistanceWithWall.Meters));
        Value.WkMax = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("WkMax", Value.WkMax.Meters));

        var loads = fromItem.XPathSelectElement("Loads");
        if (loads != null)
        {
            // Loads are replaced rather than merged. Each CircularLoadsSection child becomes a new
            // instance from the service locator and is read by its own proxy.
            Value.Loads.Clear();
            foreach (var item in loads.Elements("CircularLoadsSection"))
            {
                var load = ServiceLocator.Current.GetInstance<ICircularLoadsSection>();
                load.GetSerializerProxy().ContinueDeserialization(item);
                Value.Loads.Add(load);
            }
        }

        var longitudinalBar = fromItem.XPathSelectElement("LongitudinalBar");
        // The bar is read only into an existing object. A line without a bar keeps none, even when
        // the file has the element.
        if (longitudinalBar != null && Value.LongitudinalBar != null)
        {
            var proxy = Value.LongitudinalBar.GetSerializerProxy() as CircularLongitudinalBarSerializer;
            // The geometry must reach the bar's serializer before it reads, because its positioned
            // bars are built on that geometry.
            proxy!.CircularSectionGeometry = CircularSectionGeometry;
            proxy.ContinueDeserialization(longitudinalBar);
        }

        var transversalZone = fromItem.XPathSelectElement("TransversalZone");
        if (transversalZone != null && Value.TransversalZone != null)
        {
            // As with the bar, a missing zone is not created here; only an existing one is filled.
            Value.TransversalZone.GetSerializerProxy().ContinueDeserialization(transversalZone);
        }
    }
}
