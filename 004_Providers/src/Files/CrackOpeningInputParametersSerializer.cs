/*
 * Saves and restores the crack opening input of a section calculation as XML attributes. WriteXml
 * puts them on the element the caller has opened. ContinueDeserialization copies them back onto
 * the existing Value, passing each current value as the default argument. The diameter attributes
 * exist only when Value has an equivalent diameters set, and reading never creates one.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using ScageBusinessLibrary.CalcParameters;

namespace Providers.Files;

/// <summary>
/// Writes whether a crack opening is asked and the equivalent diameters in millimeters.
/// fromItem is the parameters' own element.
/// </summary>
public class CrackOpeningInputParametersSerializer : ISerializerProxy<ICrackOpeningInputParameters>, IXmlSerializable
{
    public ICrackOpeningInputParameters Value { get; set; }

    public XmlSchema? GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        // Loading never goes through XmlSerializer; callers read with ContinueDeserialization on
        // an XElement instead.
        throw new NotSupportedException();
    }

    public void WriteXml(XmlWriter writer)
    {
        // InvariantCulture keeps the text independent of the user's locale, and a bool is written
        // as True or False.
        writer.WriteAttributeString("CrackOpeningRequested", Value.CrackOpeningRequested.ToString(CultureInfo.InvariantCulture));
        if (Value.EquivalentDiametersSet != null)
        {
            writer.WriteAttributeString("EquivalentDiameterLeft", Value.EquivalentDiametersSet.Left.Millimeters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("EquivalentDiameterRight", Value.EquivalentDiametersSet.Right.Millimeters.ToString(CultureInfo.InvariantCulture));
        }
    }

    public void ContinueDeserialization(XElement fromItem)
    {
        Value.CrackOpeningRequested = fromItem.BoolAttributeValue("CrackOpeningRequested", Value.CrackOpeningRequested);
        if (Value.EquivalentDiametersSet != null)
        {
            Value.EquivalentDiametersSet.Left = UnitsNet.Length.FromMillimeters(fromItem.DoubleAttributeValue("EquivalentDiameterLeft", Value.EquivalentDiametersSet.Left.Millimeters));
            Value.EquivalentDiametersSet.Right = UnitsNet.Length.FromMillimeters(fromItem.DoubleAttributeValue("EquivalentDiameterRight", Value.EquivalentDiametersSet.Right.Millimeters));
        }
    }
}
