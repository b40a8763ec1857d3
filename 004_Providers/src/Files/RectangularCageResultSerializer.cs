/*
 * Writes the results of a rectangular cage calculation to XML and reads them back. These are the
 * phase results, the practical steel-section diagrams and the envelope's section-validity domains.
 * WriteXml always emits all three container elements, which are empty when their source is null.
 * Each quantity is stored as an invariant-culture number in a fixed unit per attribute.
 * ContinueDeserialization finds each container by name, so their order does not matter, and
 * converts every attribute back using the unit it was written in. Changing a unit on only one side
 * would rescale the values read from existing files.
 */
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using Common;
using CommonServiceLocator;
using ScageBusinessLibrary.Results;

namespace Providers.Files;

public class RectangularCageResultSerializer : ISerializerProxy<IRectangularCageResults>, IXmlSerializable
{
    #region ISerializerProxy<IRectangularCageResults> Members

    public IRectangularCageResults Value { get; set; }

    /// <summary>
    /// A missing attribute reads as zero rather than keeping the current value (a quantity holds
    /// no NaN).
    /// </summary>
    public void ContinueDeserialization(XElement fromItem)
    {
        // Les résultats de chaque étapes
        var results = fromItem.XPathSelectElement("PhaseResults");
        if (results != null)
        {
            // The list is replaced, not appended to. An empty PhaseResults element, as written
            // when the list was null, therefore yields an empty list rather than null.
            Value.PhaseResults = [];
            foreach (var item in results.Elements("PhaseResult"))
            {
                // Each phase result is a fresh locator instance that its own proxy fills from one
                // PhaseResult element.
                var phasesResult = ServiceLocator.Current.GetInstance<IPhaseResult>();
                phasesResult.GetSerializerProxy().ContinueDeserialization(item);
                Value.PhaseResults.Add(phasesResult);
            }
        }

        var sections = fromItem.XPathSelectElement("PracticalSteelSections");
        if (sections != null)
        {
            // A new diagram set replaces the old one. Left, Right and Transversal points go to
            // separate lists, each kept in document order, with Item1 a length and Item2 an area.
            Value.PracticalSteelSections = new AvailableSteelSectionsDiagrams();
            foreach (var item in sections.Elements("Left"))
            {
                // For example, <Left Meters="1.5" Area="0.0012"/> gives the pair (1.5 m, 0.0012
                // m²). A missing attribute gives 0.
                var m = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("Meters", 0));
                var s = UnitsNet.Area.FromSquareMeters(item.DoubleAttributeValue("Area", 0));
                Value.PracticalSteelSections.LongitudinalDiagramLeft.Add(new Tuple<UnitsNet.Length, UnitsNet.Area>(m, s));
            }

            foreach (var item in sections.Elements("Right"))
            {
                var m = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("Meters", 0));
                var s = UnitsNet.Area.FromSquareMeters(item.DoubleAttributeValue("Area", 0));
                Value.PracticalSteelSections.LongitudinalDiagramRight.Add(new Tuple<UnitsNet.Length, UnitsNet.Area>(m, s));
            }

            foreach (var item in sections.Elements("Transversal"))
            {
                var m = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("Meters", 0));
                var s = UnitsNet.Area.FromSquareMeters(item.DoubleAttributeValue("Area", 0));
                Value.PracticalSteelSections.TransversalDiagram.Add(new Tuple<UnitsNet.Length, UnitsNet.Area>(m, s));
            }
        }

        // With no EnvelopeResults element, the existing validity domains are left untouched.
        var envelopeResults = fromItem.XPathSelectElement("EnvelopeResults");
        if (envelopeResults != null)
        {
            // Domains are appended to the existing SectionValidityDomain list, which is not
            // cleared first.
            foreach (var item in envelopeResults.Elements("SectionValidity"))
            {
                // The fresh instance's Sls and Uls parts are filled one field at a time. The
                // attribute names must match those written in WriteXml exactly, including
                // SlsResistanceBinding.
                var validity = ServiceLocator.Current.GetInstance<ISectionValidityDomain>();
                validity.Level = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("Level", 0));
                validity.Sls.ConcreteAllowedStresses.Negative = UnitsNet.Pressure.FromMegapascals(item.DoubleAttributeValue("SlsConcreteStressNegative", 0));
                validity.Sls.ConcreteAllowedStresses.Positive = UnitsNet.Pressure.FromMegapascals(item.DoubleAttributeValue("SlsConcreteStressPositive", 0));
                validity.Sls.AllowedCrackOpening.Negative = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("SlsCrackNegative", 0));
                validity.Sls.AllowedCrackOpening.Positive = UnitsNet.Length.FromMeters(item.DoubleAttributeValue("SlsCrackPositive", 0));
                validity.Sls.ResistantBending.Negative = UnitsNet.Torque.FromKilonewtonMeters(item.DoubleAttributeValue("SlsResistanceBindingNegative", 0));
                validity.Sls.ResistantBending.Positive = UnitsNet.Torque.FromKilonewtonMeters(item.DoubleAttributeValue("SlsResistanceBindingPositive", 0));
                validity.Sls.SteelAllowedStresses.Negative = UnitsNet.Pressure.FromMegapascals(item.DoubleAttributeValue("SlsSteelStressNegative", 0));
                validity.Sls.SteelAllowedStresses.Positive = UnitsNet.Pressure.FromMegapascals(item.DoubleAttributeValue("SlsSteelStressPositive", 0));
                validity.Uls.ResistantShear = UnitsNet.Force.FromKilonewtons(item.DoubleAttributeValue("UlsResistantShear", 0));
                // ULS bending is stored in kilogram-force meters, while SLS bending is stored in
                // kilonewton meters. WriteXml uses the same units attribute by attribute, so a
                // stored value round-trips unchanged.
                validity.Uls.ResistantBending.Negative = UnitsNet.Torque.FromKilogramForceMeters(item.DoubleAttributeValue("UlsResistantNegative", 0));
                validity.Uls.ResistantBending.Positive = UnitsNet.Torque.FromKilogramForceMeters(item.DoubleAttributeValue("UlsResistantPositive", 0));
                Value.EnvelopeResults.SectionValidityDomain.Add(validity);
            }
        }
    }

    #endregion



    public XmlSchema? GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Children are written in the order PhaseResults, PracticalSteelSections, EnvelopeResults,
    /// inside the element the caller opened.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {

        writer.WriteStartElement("PhaseResults");
        // The container element is written even when the list is null, so the reader always finds
        // it.
        if (Value.PhaseResults != null)
            foreach (var item in Value.PhaseResults)
            {
                writer.WriteStartElement("PhaseResult");
                item.GetSerializerProxy().WriteXml(writer);
                writer.WriteEndElement();
            }
        writer.WriteEndElement();

        writer.WriteStartElement("PracticalSteelSections");
        if (Value.PracticalSteelSections != null)
        {
            foreach (var item in Value.PracticalSteelSections.LongitudinalDiagramLeft)
            {
                writer.WriteStartElement("Left");
                // InvariantCulture keeps '.' as the decimal separator. A value of 0.25 is written
                // as "0.25" on any locale and parses back the same way.
                writer.WriteAttributeString("Meters", item.Item1.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Area", item.Item2.SquareMeters.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }

            foreach (var item in Value.PracticalSteelSections.LongitudinalDiagramRight)
            {
                writer.WriteStartElement("Right");
                writer.WriteAttributeString("Meters", item.Item1.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Area", item.Item2.SquareMeters.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }

            foreach (var item in Value.PracticalSteelSections.TransversalDiagram)
            {
                writer.WriteStartElement("Transversal");
                writer.WriteAttributeString("Meters", item.Item1.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Area", item.Item2.SquareMeters.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
        }

        writer.WriteEndElement();

        writer.WriteStartElement("EnvelopeResults");
        // The null-conditional covers both a null EnvelopeResults and a null list. Either case
        // leaves an empty EnvelopeResults element.
        if (Value.EnvelopeResults?.SectionValidityDomain != null)
        {
            foreach (var item in Value.EnvelopeResults.SectionValidityDomain)
            {
                writer.WriteStartElement("SectionValidity");
                // The attribute order here differs from the read order. This does not matter,
                // because the reader looks attributes up by name.
                writer.WriteAttributeString("Level", item.Level.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("SlsCrackNegative", item.Sls.AllowedCrackOpening.Negative.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("SlsCrackPositive", item.Sls.AllowedCrackOpening.Positive.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("SlsSteelStressNegative", item.Sls.SteelAllowedStresses.Negative.Megapascals.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("SlsSteelStressPositive", item.Sls.SteelAllowedStresses.Positive.Megapascals.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("SlsConcreteStressNegative", item.Sls.ConcreteAllowedStresses.Negative.Megapascals.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("SlsConcreteStressPositive", item.Sls.ConcreteAllowedStresses.Positive.Megapascals.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("SlsResistanceBindingNegative", item.Sls.ResistantBending.Negative.KilonewtonMeters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("SlsResistanceBindingPositive", item.Sls.ResistantBending.Positive.KilonewtonMeters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("UlsResistantNegative", item.Uls.ResistantBending.Negative.KilogramForceMeters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("UlsResistantPositive", item.Uls.ResistantBending.Positive.KilogramForceMeters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("UlsResistantShear", item.Uls.ResistantShear.Kilonewtons.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
        }

        writer.WriteEndElement();

    }

}
