/*
 * Serializes the circular preliminary design research parameters. The ratio types, ratio bounds,
 * step count, steel edge position and allowed SLS stress are written as attributes, and the
 * diameter list as Diameter children. ContinueDeserialization does not read fromItem's own
 * attributes. It looks for a child named
 * InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters, so the caller must place
 * these attributes in an element of that name under the element it later passes in.
 */
using CommonServiceLocator;
using ScageBusinessLibrary.PreliminaryDesign;
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    public class InteractionDiagramGeneratorCircularPreliminaryDesignResearchParametersSerializer : ISerializerProxy<IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters>, IXmlSerializable
    {
        public IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("MaximumLongitudinalSteelRatioType", Value.MaximumLongitudinalSteelRatioType.ToString());
            writer.WriteAttributeString("MinimumLongitudinalSteelRatioType", Value.MinimumLongitudinalSteelRatioType.ToString());
            // Ratios are written as plain doubles. The edge position is in meters and the allowed
            // stress in megapascals, all using the invariant culture.
            writer.WriteAttributeString("MaxRatio", Value.MaxRatio.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MinRatio", Value.MinRatio.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("RatioSteelNumberOfValues", Value.RatioSteelNumberOfValues.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("SteelPositionFromEdge", Value.SteelPositionFromEdge.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("SteelSlsAllowedStress", Value.SteelSlsAllowedStress.Megapascals.ToString(CultureInfo.InvariantCulture));
            // Each diameter becomes a Diameter element whose Diameter attribute holds the length
            // in meters.
            writer.WriteStartElement("DiameterItems");
            foreach (IDiameter item in Value.DiameterItems)
            {
                writer.WriteStartElement("Diameter");
                writer.WriteAttributeString("Diameter", item.Value.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads from a named child of fromItem rather than from fromItem itself. When that child
        /// is absent, Value is left untouched, including its diameters.
        /// </summary>
        public void ContinueDeserialization(XElement fromItem)
        {
            XElement resultElement = fromItem.XPathSelectElement("InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters");
            if (resultElement == null)
            {
                return;
            }
            // The enums fall back to their current values, unlike the numeric fields that follow.
            Value.MaximumLongitudinalSteelRatioType = resultElement.EnumAttributeValue("MaximumLongitudinalSteelRatioType", Value.MaximumLongitudinalSteelRatioType);
            Value.MinimumLongitudinalSteelRatioType = resultElement.EnumAttributeValue("MinimumLongitudinalSteelRatioType", Value.MinimumLongitudinalSteelRatioType);
            // Missing ratios become NaN, the step count and quantities 0, instead of keeping the
            // previous values. This differs from the other serializers in this folder.
            Value.MaxRatio = resultElement.DoubleAttributeValue("MaxRatio", double.NaN);
            Value.MinRatio = resultElement.DoubleAttributeValue("MinRatio", double.NaN);
            Value.RatioSteelNumberOfValues = resultElement.IntAttributeValue("RatioSteelNumberOfValues", 0);
            Value.SteelPositionFromEdge = UnitsNet.Length.FromMeters(resultElement.DoubleAttributeValue("SteelPositionFromEdge", 0));
            Value.SteelSlsAllowedStress = UnitsNet.Pressure.FromMegapascals(resultElement.DoubleAttributeValue("SteelSlsAllowedStress", 0));
            XElement diametersElement = resultElement.XPathSelectElement("DiameterItems");
            // The list is cleared before the DiameterItems child is checked, so a parameters
            // element without that child ends up with no diameters.
            Value.DiameterItems.Clear();
            if (diametersElement != null)
            {
                foreach (XElement diameterElement in diametersElement.Elements("Diameter"))
                {
                    // Each diameter is a new instance obtained from ServiceLocator.
                    IDiameter value = ServiceLocator.Current.GetInstance<IDiameter>();
                    // Diameters are stored in meters; a Diameter element without the attribute
                    // yields a zero length.
                    value.Value = UnitsNet.Length.FromMeters(diameterElement.DoubleAttributeValue("Diameter", 0));
                    Value.DiameterItems.Add(value);
                }
            }
        }
    }
}
