/*
 * Saves and restores a circular longitudinal bar: its top and bottom levels in meters, its
 * creation wizard and its list of positioned bars, with each bar written through its own
 * serializer proxy. When the file has BarItems, reading rebuilds the bar list.
 * CircularSectionGeometry must be set first, because each new positioned bar is built on it and
 * its serializer receives it too.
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
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Shared;

namespace Providers.Files;

/// <summary>
/// Writes the vertical range of a circular longitudinal bar, its creation wizard and its
/// positioned bars. The bars are placed on CircularSectionGeometry, which the caller sets before
/// reading. fromItem is the bar's own element.
/// </summary>
public class CircularLongitudinalBarSerializer : ISerializerProxy<ICircularLongitudinalBar>, IXmlSerializable
{
    public ICircularLongitudinalBar Value { get; set; }

    public ICircularSectionGeometry CircularSectionGeometry { get; set; }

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
        writer.WriteAttributeString("Ztop", Value.Ztop.Meters.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("Zbottom", Value.Zbottom.Meters.ToString(CultureInfo.InvariantCulture));

        if (Value.CreationWizard != null)
        {
            writer.WriteStartElement("CreationWizard");
            Value.CreationWizard.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }

        // BarItems is written even when the list is empty, so reading it back clears the bars.
        writer.WriteStartElement("BarItems");
        foreach (var bar in Value.BarItems)
        {
            writer.WriteStartElement("BarItem");
            bar.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
    }

    public void ContinueDeserialization(XElement fromItem)
    {
        Value.Ztop = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("Ztop", Value.Ztop.Meters));
        Value.Zbottom = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("Zbottom", Value.Zbottom.Meters));

        var wizard = fromItem.XPathSelectElement("CreationWizard");
        // The wizard is read only into an existing one; none is created here.
        if (wizard != null && Value.CreationWizard != null)
        {
            Value.CreationWizard.GetSerializerProxy().ContinueDeserialization(wizard);
        }

        var bars = fromItem.XPathSelectElement("BarItems");
        // Without a BarItems element, the current bars are kept.
        if (bars == null)
        {
            return;
        }

        // Bar types are resolved by name through the registered provider. A BarItem without a
        // BarType attribute asks for HA16.
        var barTypeProvider = ServiceLocator.Current.GetInstance<IBarTypeProvider>();
        Value.BarItems.Clear();
        foreach (var item in bars.Elements("BarItem"))
        {
            // The bar type is fixed at construction from the name, before the bar's other
            // attributes are read by its proxy.
            IPositionedBarType bar = new PositionedBarType(CircularSectionGeometry, Value.ParentCircularCage, Value,
                barTypeProvider.GetBarTypeByName(item.StringAttributeValue("BarType", "HA16")));
            var proxy = bar.GetSerializerProxy() as PositionedBarTypeSerializer;
            // The geometry is handed to the bar's serializer before it reads.
            proxy!.CircularSectionGeometry = CircularSectionGeometry;
            proxy.ContinueDeserialization(item);
            Value.BarItems.Add(bar);
        }
    }
}
