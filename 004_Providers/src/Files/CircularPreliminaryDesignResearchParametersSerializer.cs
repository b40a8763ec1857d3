/*
 * Saves the pile search parameters as attributes plus a DiameterItems list, all on the element the
 * caller has opened, and loads them back into the existing Value. The caller writes the wrapping
 * element, while ContinueDeserialization is handed that element's parent and looks the child up by
 * name itself. Scalar values are read with the current value as the default argument, while the
 * diameter list is rebuilt from scratch when present. ReadXml is not supported, so Value must be
 * set and ContinueDeserialization used for loading.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using CommonServiceLocator;
using ScageBusinessLibrary.PreliminaryDesign;

namespace Providers.Files;

/// <summary>
/// Writes the pile search parameters: steel ratio bounds and types, number of ratios, steel
/// position in meters, SLS steel stress in megapascals and the diameters to try, in meters.
/// Reading starts from the CircularPreliminaryDesignResearchParameters child of the given element.
/// </summary>
public class CircularPreliminaryDesignResearchParametersSerializer : ISerializerProxy<ICircularPreliminaryDesignResearchParameters>, IXmlSerializable
{
    public ICircularPreliminaryDesignResearchParameters Value { get; set; }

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
        // Numbers use invariant culture, so a ratio of 0.025 is written "0.025", never "0,025",
        // and reads back the same on any locale.
        writer.WriteAttributeString("LongitudinalRatioSteelMax", Value.LongitudinalRatioSteelMax.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("LongitudinalRatioSteelMin", Value.LongitudinalRatioSteelMin.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("TransversalRatioMin", Value.TransversalRatioMin.ToString(CultureInfo.InvariantCulture));
        // Enums are stored as member names and parsed back with EnumAttributeValue below, so the
        // stored text follows the member name, not its number.
        writer.WriteAttributeString("MinimumTransversalSteelRatioType", Value.MinimumTransversalSteelRatioType.ToString());
        writer.WriteAttributeString("MaximumLongitudinalSteelRatioType", Value.MaximumLongitudinalSteelRatioType.ToString());
        writer.WriteAttributeString("MinimumLongitudinalSteelRatioType", Value.MinimumLongitudinalSteelRatioType.ToString());
        writer.WriteAttributeString("RatioSteelNumberOfValues", Value.RatioSteelNumberOfValues.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("SteelPositionFromEdge", Value.SteelPositionFromEdge.Meters.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("SteelSlsAllowedStress", Value.SteelSlsAllowedStress.Megapascals.ToString(CultureInfo.InvariantCulture));

        // All attributes must come before this child element, because an XmlWriter accepts no
        // attribute once element content has started.
        writer.WriteStartElement("DiameterItems");
        foreach (IDiameter item in Value.DiameterItems)
        {
            writer.WriteStartElement("Diameter");
            writer.WriteAttributeString("Diameter", item.Value.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
    }

    public void ContinueDeserialization(XElement fromItem)
    {
        var item = fromItem.XPathSelectElement("CircularPreliminaryDesignResearchParameters");
        // A missing child leaves every value of Value as it was.
        if (item == null)
        {
            return;
        }

        Value.LongitudinalRatioSteelMax = item.DoubleAttributeValue("LongitudinalRatioSteelMax", Value.LongitudinalRatioSteelMax);
        Value.LongitudinalRatioSteelMin = item.DoubleAttributeValue("LongitudinalRatioSteelMin", Value.LongitudinalRatioSteelMin);
        Value.TransversalRatioMin = item.DoubleAttributeValue("TransversalRatioMin", Value.TransversalRatioMin);
        Value.MinimumTransversalSteelRatioType = item.EnumAttributeValue("MinimumTransversalSteelRatioType", Value.MinimumTransversalSteelRatioType);
        Value.MaximumLongitudinalSteelRatioType = item.EnumAttributeValue("MaximumLongitudinalSteelRatioType", Value.MaximumLongitudinalSteelRatioType);
        Value.MinimumLongitudinalSteelRatioType = item.EnumAttributeValue("MinimumLongitudinalSteelRatioType", Value.MinimumLongitudinalSteelRatioType);
        Value.RatioSteelNumberOfValues = item.IntAttributeValue("RatioSteelNumberOfValues", Value.RatioSteelNumberOfValues);
        Value.SteelPositionFromEdge = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("SteelPositionFromEdge", Value.SteelPositionFromEdge.Meters));
        Value.SteelSlsAllowedStress = UnitsNet.Pressure.FromMegapascals(item.DoubleAttributeValue("SteelSlsAllowedStress", Value.SteelSlsAllowedStress.Megapascals));

        var diameters = item.XPathSelectElement("DiameterItems");
        // No DiameterItems element keeps the current list, while an empty one clears it, so a
        // saved empty list loads as empty.
        if (diameters != null)
        {
            // The list is cleared before refilling, so the diameters from the file replace the
            // current ones instead of being appended to them.
            Value.DiameterItems.Clear();
            foreach (var diameterElement in diameters.Elements("Diameter"))
            {
                IDiameter diameter = ServiceLocator.Current.GetInstance<IDiameter>();
                // A Diameter element without its attribute gives a 0 m diameter rather than a
                // skipped entry; each entry is a new IDiameter from the service locator.
                diameter.Value = UnitsNet.Length.FromMeters(diameterElement.DoubleAttributeValue("Diameter", 0));
                Value.DiameterItems.Add(diameter);
            }
        }
    }
}
