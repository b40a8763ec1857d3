/*
 * Turns an IEnvelope into XML attributes and child elements, and fills an existing IEnvelope back
 * from such an element. WriteXml writes the scalar fields as attributes and then adds
 * SigmaSlsZones, Module2Results and CircularResult children. Each phase result is handed to that
 * result's own serializer proxy. Reading does not use ReadXml: the caller sets Value to an
 * instance and calls ContinueDeserialization with the element. That method finds children by name,
 * so their order in the file does not matter. New zones and phase results come from ServiceLocator
 * and are appended to the collections already on Value.
 */
using CommonServiceLocator;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Wall;
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    /// <summary>
    /// Holds the IEnvelope in Value for the XmlSerializer callbacks; Value must be set before
    /// WriteXml or ContinueDeserialization runs, since both dereference it.
    /// </summary>
    public class EnvelopeSerializer : ISerializerProxy<IEnvelope>, IXmlSerializable
    {
        public IEnvelope Value { get; set; }

        /// <summary>
        /// No schema is offered, which IXmlSerializable allows by returning null.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }
        public void WriteXml(XmlWriter writer)
        {
            // These attributes must come before the child elements below, because XmlWriter can
            // only add attributes while the element's start tag is still open.
            writer.WriteAttributeString("Name", Value.Name);
            writer.WriteAttributeString("Number", Value.Number.ToString());
            // The enums are written as their member names through ToString, and EnumAttributeValue
            // reads them back in ContinueDeserialization.
            writer.WriteAttributeString("UlsSituation", Value.UlsSituation.ToString());
            writer.WriteAttributeString("SlsSituation", Value.SlsSituation.ToString());

            writer.WriteStartElement("SigmaSlsZones");
            foreach(ISigmaSlsZone item in Value.SigmaSlsZones)
            {
                writer.WriteStartElement("SigmaSlsZone");
                // Each zone stores its level in meters, crack widths in millimeters and stresses
                // in megapascals, using the invariant culture. A level of 2.5 m is therefore
                // written as "2.5" on any machine, and ContinueDeserialization reads it back in
                // the same units.
                writer.WriteAttributeString("Level", item.Level.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("WkMax", item.WkMax.Millimeters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("WkMaxLeft", item.WkMaxLeft.Millimeters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("WkMaxRight", item.WkMaxRight.Millimeters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("SigmaSls", item.SigmaSls.Megapascals.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("SigmaSlsLeft", item.SigmaSlsLeft.Megapascals.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("SigmaSlsRight", item.SigmaSlsRight.Megapascals.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // The Module2Results element is written even when the collection is null, and is then
            // empty.
            writer.WriteStartElement("Module2Results");
            if (Value.Module2Results != null)
            {
                foreach (IPhaseResult item in Value.Module2Results)
                {
                    writer.WriteStartElement("Module2Result");
                    // Each phase result writes its own content inside the Module2Result wrapper,
                    // and ContinueDeserialization later hands that wrapper to a new result's
                    // proxy.
                    item.GetSerializerProxy().WriteXml(writer);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            // CircularResult is written every time and stays empty when CircularResults is null.
            // On reading, the element's presence alone makes ContinueDeserialization create a
            // CircularResults instance.
            writer.WriteStartElement("CircularResult");
            if (Value.CircularResults != null)
            {
                // Steel sections are written in square meters and the offset in meters.
                writer.WriteAttributeString("MaximalLongitudinalSteelSection", Value.CircularResults.MaximalLongitudinalSteelSection.SquareMeters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("MinimalLongitudinalSteelSection", Value.CircularResults.MinimalLongitudinalSteelSection.SquareMeters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("MinimalTransversalSteelSection", Value.CircularResults.MinimalTransversalSteelSection.SquareMeters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("OffsetLength", Value.CircularResults.OffsetLength.Meters.ToString(CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }
        /// <summary>
        /// XmlSerializer-driven reading is refused; loading goes through ContinueDeserialization on
        /// an already built Value.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Overwrites Value's fields from fromItem, passing each current value as the fallback
        /// argument of the attribute helpers.
        /// </summary>
        public void ContinueDeserialization(XElement fromItem)
        {
            Value.Name = fromItem.StringAttributeValue("Name", Value.Name);
            Value.Number = fromItem.IntAttributeValue("Number", Value.Number);
            Value.UlsSituation = fromItem.EnumAttributeValue("UlsSituation", Value.UlsSituation);
            Value.SlsSituation = fromItem.EnumAttributeValue("SlsSituation", Value.SlsSituation);

            // A bare element name as XPath selects direct children of that name, and
            // XPathSelectElement returns the first one.
            XElement sigmaSlsZonesElement = fromItem.XPathSelectElement("SigmaSlsZones");
            if (sigmaSlsZonesElement != null)
            {
                foreach (XElement sigmaSlsZoneElement in sigmaSlsZonesElement.Elements("SigmaSlsZone"))
                {
                    // A fresh zone is created for each element, so the fallback values in the
                    // reads below come from that new instance and not from an earlier zone.
                    ISigmaSlsZone value = ServiceLocator.Current.GetInstance<ISigmaSlsZone>();
                    value.Level = UnitsNet.Length.FromMeters(sigmaSlsZoneElement.DoubleAttributeValue("Level", value.Level.Meters));
                    value.WkMax = UnitsNet.Length.FromMillimeters(sigmaSlsZoneElement.DoubleAttributeValue("WkMax", value.WkMax.Millimeters));
                    value.WkMaxLeft = UnitsNet.Length.FromMillimeters(sigmaSlsZoneElement.DoubleAttributeValue("WkMaxLeft", value.WkMaxLeft.Millimeters));
                    value.WkMaxRight = UnitsNet.Length.FromMillimeters(sigmaSlsZoneElement.DoubleAttributeValue("WkMaxRight", value.WkMaxRight.Millimeters));
                    value.SigmaSls = UnitsNet.Pressure.FromMegapascals(sigmaSlsZoneElement.DoubleAttributeValue("SigmaSls", value.SigmaSls.Megapascals));
                    value.SigmaSlsLeft = UnitsNet.Pressure.FromMegapascals(sigmaSlsZoneElement.DoubleAttributeValue("SigmaSlsLeft", value.SigmaSlsLeft.Megapascals));
                    value.SigmaSlsRight = UnitsNet.Pressure.FromMegapascals(sigmaSlsZoneElement.DoubleAttributeValue("SigmaSlsRight", value.SigmaSlsRight.Megapascals));
                    // Zones are appended without clearing the collection, so reading into a Value
                    // that already has zones keeps those zones.
                    Value.SigmaSlsZones.Add(value);
                }
            }

            // An existing CircularResults is updated in place, and one is created only when Value
            // has none. The CircularResult child is looked up again for each of the four
            // attributes.
            if (fromItem.XPathSelectElement("CircularResult") != null)
            {
                if (Value.CircularResults == null)
                {
                    Value.CircularResults = ServiceLocator.Current.GetInstance<ScageBusinessLibrary.Results.Circular.ICircularCageResults>();
                }
                Value.CircularResults.MaximalLongitudinalSteelSection = UnitsNet.Area.FromSquareMeters(fromItem.XPathSelectElement("CircularResult").DoubleAttributeValue("MaximalLongitudinalSteelSection", Value.CircularResults.MaximalLongitudinalSteelSection.SquareMeters));
                Value.CircularResults.MinimalLongitudinalSteelSection = UnitsNet.Area.FromSquareMeters(fromItem.XPathSelectElement("CircularResult").DoubleAttributeValue("MinimalLongitudinalSteelSection", Value.CircularResults.MinimalLongitudinalSteelSection.SquareMeters));
                Value.CircularResults.MinimalTransversalSteelSection = UnitsNet.Area.FromSquareMeters(fromItem.XPathSelectElement("CircularResult").DoubleAttributeValue("MinimalTransversalSteelSection", Value.CircularResults.MinimalTransversalSteelSection.SquareMeters));
                Value.CircularResults.OffsetLength = UnitsNet.Length.FromMeters(fromItem.XPathSelectElement("CircularResult").DoubleAttributeValue("OffsetLength", Value.CircularResults.OffsetLength.Meters));
            }
            
            // Module2Results is read after CircularResult although it is written before it; since
            // lookup is by name, the order has no effect on the result.
            XElement module2ResultsElement = fromItem.XPathSelectElement("Module2Results");
            if (module2ResultsElement != null)
            {
                foreach (XElement module2ResultElement in module2ResultsElement.Elements("Module2Result"))
                {
                    // Each entry gets a new IPhaseResult from ServiceLocator, which its own proxy
                    // fills from the Module2Result wrapper written in WriteXml.
                    IPhaseResult phaseResult = ServiceLocator.Current.GetInstance<IPhaseResult>();
                    phaseResult.GetSerializerProxy().ContinueDeserialization(module2ResultElement);
                    // The result is appended to the existing Module2Results collection, which must
                    // be non-null at this point.
                    Value.Module2Results.Add(phaseResult);   
                }
            }
        }
    }
}
