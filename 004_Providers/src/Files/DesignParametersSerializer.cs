/*
 * Saves and restores one section calculation line. Scalar settings become attributes of the
 * caller's element, and three nested objects become child elements handled by their own serializer
 * proxies. WriteXml must emit every attribute before the first child element, because an XmlWriter
 * refuses attributes once element content has started. ContinueDeserialization mirrors that layout
 * and updates the existing Value in place. Each nested object is read only when both its child
 * element and the target object exist, so reading never creates a missing nested object.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Wall;

namespace Providers.Files;

/// <summary>
/// Writes one line of the rectangular or T-section calculator: situations, bending mode, limit
/// state, steel positions and crack widths in meters, SLS stresses in megapascals, and the loads,
/// practical steel sections and crack opening parameters as child elements. fromItem is the
/// line's own element.
/// </summary>
public class DesignParametersSerializer : ISerializerProxy<ISectionCalculationParameters>, IXmlSerializable
{
    public ISectionCalculationParameters Value { get; set; }

    public XmlSchema? GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        // Unsupported; the caller locates this line's element and calls ContinueDeserialization on
        // it.
        throw new NotSupportedException();
    }

    public void WriteXml(XmlWriter writer)
    {
        writer.WriteAttributeString("Number", Value.Number.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("UlsSituation", Value.UlsSituation.ToString());
        writer.WriteAttributeString("SlsSituation", Value.SlsSituation.ToString());
        writer.WriteAttributeString("BendingMode", Value.BendingMode.ToString());
        writer.WriteAttributeString("LimitState", Value.LimitState.ToString());
        // Example: a stress of 250 MPa becomes the text 250 under the invariant culture, and
        // FromMegapascals turns it back into the same quantity; the lengths below work the same
        // way in meters.
        writer.WriteAttributeString("SlsSigmaLeft", Value.SlsSigmaLeft.Megapascals.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("SlsSigmaRight", Value.SlsSigmaRight.Megapascals.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("WkMaxLeft", Value.WkMaxLeft.Meters.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("WkMaxRight", Value.WkMaxRight.Meters.ToString(CultureInfo.InvariantCulture));
        // Without a steel position both D attributes are left out, and on reading they are ignored
        // unless Value already has a position object.
        if (Value.SteelPositionModule1 != null)
        {
            writer.WriteAttributeString("Dbottom", Value.SteelPositionModule1.Dbottom.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Dtop", Value.SteelPositionModule1.Dtop.Meters.ToString(CultureInfo.InvariantCulture));
        }

        if (Value.LoadSection != null)
        {
            // The nested proxy writes its attributes into this just opened element, so the child
            // element names here must match the names ContinueDeserialization looks for below.
            writer.WriteStartElement("LoadSection");
            Value.LoadSection.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }

        if (Value.PracticalSteelSectionsSet != null)
        {
            writer.WriteStartElement("PracticalSteelSectionsSet");
            Value.PracticalSteelSectionsSet.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }

        if (Value.CrackOpeningInputParameters != null)
        {
            writer.WriteStartElement("CrackOpeningInputParameters");
            Value.CrackOpeningInputParameters.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }
    }

    public void ContinueDeserialization(XElement fromItem)
    {
        // Each read passes the property's current value as the default argument; attribute order
        // carries no meaning in XML, so these reads can be reordered freely.
        Value.Number = fromItem.IntAttributeValue("Number", Value.Number);
        // Enums were written with ToString, that is by member name, so renaming a member changes
        // the text WriteXml produces and that this read must accept.
        Value.UlsSituation = fromItem.EnumAttributeValue("UlsSituation", Value.UlsSituation);
        Value.SlsSituation = fromItem.EnumAttributeValue("SlsSituation", Value.SlsSituation);
        Value.BendingMode = fromItem.EnumAttributeValue("BendingMode", Value.BendingMode);
        Value.LimitState = fromItem.EnumAttributeValue("LimitState", Value.LimitState);
        Value.SlsSigmaLeft = UnitsNet.Pressure.FromMegapascals(fromItem.DoubleAttributeValue("SlsSigmaLeft", Value.SlsSigmaLeft.Megapascals));
        Value.SlsSigmaRight = UnitsNet.Pressure.FromMegapascals(fromItem.DoubleAttributeValue("SlsSigmaRight", Value.SlsSigmaRight.Megapascals));
        Value.WkMaxLeft = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("WkMaxLeft", Value.WkMaxLeft.Meters));
        Value.WkMaxRight = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("WkMaxRight", Value.WkMaxRight.Meters));
        if (Value.SteelPositionModule1 != null)
        {
            Value.SteelPositionModule1.Dbottom = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("Dbottom", Value.SteelPositionModule1.Dbottom.Meters));
            Value.SteelPositionModule1.Dtop = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("Dtop", Value.SteelPositionModule1.Dtop.Meters));
        }

        // XPathSelectElement with a bare name finds the first direct child of that name; a missing
        // child or a null LoadSection on Value skips the step.
        var loadSection = fromItem.XPathSelectElement("LoadSection");
        if (loadSection != null && Value.LoadSection != null)
        {
            Value.LoadSection.GetSerializerProxy().ContinueDeserialization(loadSection);
        }

        var steelSections = fromItem.XPathSelectElement("PracticalSteelSectionsSet");
        if (steelSections != null && Value.PracticalSteelSectionsSet != null)
        {
            Value.PracticalSteelSectionsSet.GetSerializerProxy().ContinueDeserialization(steelSections);
        }

        var crackOpening = fromItem.XPathSelectElement("CrackOpeningInputParameters");
        if (crackOpening != null && Value.CrackOpeningInputParameters != null)
        {
            Value.CrackOpeningInputParameters.GetSerializerProxy().ContinueDeserialization(crackOpening);
        }
    }
}
