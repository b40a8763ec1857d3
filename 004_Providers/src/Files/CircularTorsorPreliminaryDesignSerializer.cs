/*
 * Saves a pile torsor's identifying attributes and nests its force values in a CircularTorsor
 * child written by the torsor's own proxy, then restores both into the existing Value from the
 * torsor's own element.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using CommonServiceLocator;
using ScageBusinessLibrary.Loads;

namespace Providers.Files;

/// <summary>
/// Writes a pile torsor: pile name, combination and situations, and the torsor as a
/// CircularTorsor child element. fromItem is the torsor's own element.
/// </summary>
public class CircularTorsorPreliminaryDesignSerializer : ISerializerProxy<ICircularTorsorPreliminaryDesign>, IXmlSerializable
{
    public ICircularTorsorPreliminaryDesign Value { get; set; }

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
        writer.WriteAttributeString("PileName", Value.PileName);
        // Combination and the two situations are enums stored as member names and parsed back with
        // EnumAttributeValue.
        writer.WriteAttributeString("Combination", Value.Combination.ToString());
        writer.WriteAttributeString("SlsSituation", Value.SlsSituation.ToString());
        writer.WriteAttributeString("UlsSituation", Value.UlsSituation.ToString());

        // A null torsor writes no child. On loading, a missing child leaves the current torsor as
        // it is, even when that is null.
        if (Value.CircularTorsor != null)
        {
            writer.WriteStartElement("CircularTorsor");
            Value.CircularTorsor.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }
    }

    public void ContinueDeserialization(XElement fromItem)
    {
        Value.PileName = fromItem.StringAttributeValue("PileName", Value.PileName);
        Value.Combination = fromItem.EnumAttributeValue("Combination", Value.Combination);
        Value.SlsSituation = fromItem.EnumAttributeValue("SlsSituation", Value.SlsSituation);
        Value.UlsSituation = fromItem.EnumAttributeValue("UlsSituation", Value.UlsSituation);

        var torsor = fromItem.XPathSelectElement("CircularTorsor");
        if (torsor != null)
        {
            // A torsor is created from the service locator only when none exists, so an existing
            // instance is refilled rather than replaced. The CircularTorsor element itself is
            // passed because CircularTorsorSerializer reads from the element it is given.
            Value.CircularTorsor ??= ServiceLocator.Current.GetInstance<ICircularTorsor>();
            Value.CircularTorsor.GetSerializerProxy().ContinueDeserialization(torsor);
        }
    }
}
