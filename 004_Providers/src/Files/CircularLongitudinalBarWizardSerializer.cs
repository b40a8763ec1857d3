/*
 * Saves a longitudinal bar wizard as four attributes on the element the caller has opened, and
 * refills an existing Value from such an element. ReadXml is not supported, so loading always goes
 * through ContinueDeserialization, and Value must be set before either call.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using CommonServiceLocator;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Shared;

namespace Providers.Files;

/// <summary>
/// Writes the wizard of a circular longitudinal bar: bar type by name, bar count, position in
/// meters and first angle in degrees. fromItem is the wizard's own element.
/// </summary>
public class CircularLongitudinalBarWizardSerializer : ISerializerProxy<ICircularLongitudinalBarWizard>, IXmlSerializable
{
    public ICircularLongitudinalBarWizard Value { get; set; }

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
        if (Value.BarType != null)
        {
            writer.WriteAttributeString("BarType", Value.BarType.Name);
        }
        writer.WriteAttributeString("N", Value.N.ToString(CultureInfo.InvariantCulture));
        // Invariant culture keeps a dot as the decimal separator, so a position of 0.05 m is
        // written "0.05" on every machine.
        writer.WriteAttributeString("Position", Value.Position.Meters.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("AlphaZero", Value.AlphaZero.Degrees.ToString(CultureInfo.InvariantCulture));
    }

    public void ContinueDeserialization(XElement fromItem)
    {
        // With no BarType attribute, as written when BarType was null, the lookup uses the name
        // HA16 instead of keeping the current bar type.
        Value.BarType = ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName(fromItem.StringAttributeValue("BarType", "HA16"));
        Value.N = fromItem.IntAttributeValue("N", Value.N);
        Value.Position = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("Position", Value.Position.Meters));
        Value.AlphaZero = UnitsNet.Angle.FromDegrees(fromItem.DoubleAttributeValue("AlphaZero", Value.AlphaZero.Degrees));
    }
}
