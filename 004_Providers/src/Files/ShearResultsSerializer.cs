/*
 * Writes ultimate-limit-state shear results and interaction diagrams as XML, and reads them back
 * by filling an existing object from an XElement tree. Writing goes through XmlWriter, while
 * reading goes through ContinueDeserialization, because ReadXml throws. Each nested segment is
 * handed to its own serializer proxy, obtained with GetSerializerProxy, in both directions. On
 * read, a missing element leaves the target untouched, and a missing attribute falls back to the
 * property's current value.
 */
using CommonServiceLocator;
using ScageBusinessLibrary.Results.Circular;
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using UnitsNet;
using static System.FormattableString;

namespace Providers.Files
{
    #region ULS
    /// <summary>
    /// Serializes the four segment lists of an interaction diagram: positive and negative, each
    /// with and without the concrete-only variant.
    /// </summary>
    public class UlsInteractionDiagramSerializer : ISerializerProxy<IInteractionDiagramUls>, IXmlSerializable
    {
        public IInteractionDiagramUls Value { get; set; }

        public XmlSchema GetSchema()
        {
            return (null);
        }

        public void WriteXml(XmlWriter writer)
        {
            // Each list becomes a wrapper element of Segment children, written inside whatever
            // element the writer has open. An empty list still produces an empty wrapper, and the
            // read side yields no segments for it.
            writer.WriteStartElement("UlsPositiveInteractionDiagram");
            foreach (var item in Value.UlsPositiveInteractionDiagram)
            {
                writer.WriteStartElement("Segment");
                // The segment's own proxy writes the segment's content inside the Segment element
                // opened just above.
                item.GetSerializerProxy<IInteractionDiagramSegment>().WriteXml(writer);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteStartElement("UlsNegativeInteractionDiagram");
            foreach (var item in Value.UlsNegativeInteractionDiagram)
            {
                writer.WriteStartElement("Segment");
                item.GetSerializerProxy<IInteractionDiagramSegment>().WriteXml(writer);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteStartElement("UlsPositiveDiagramInteractionOnlyConcrete");
            foreach (var item in Value.UlsPositiveDiagramInteractionOnlyConcrete)
            {
                writer.WriteStartElement("Segment");
                item.GetSerializerProxy<IInteractionDiagramSegment>().WriteXml(writer);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteStartElement("UlsNegativeDiagramInteractionOnlyConcrete");
            foreach (var item in Value.UlsNegativeDiagramInteractionOnlyConcrete)
            {
                writer.WriteStartElement("Segment");
                item.GetSerializerProxy<IInteractionDiagramSegment>().WriteXml(writer);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            // Reading from XmlReader is not offered; state is restored through
            // ContinueDeserialization instead.
            throw (new NotSupportedException());
        }

        public void ContinueDeserialization(XElement? fromItem)
        {
            // The four lists are looked for under a child named UlsInteractionDiagram of fromItem.
            // If it is absent, Value is left unchanged.
            var uls = fromItem.XPathSelectElement(@"UlsInteractionDiagram");
            if (uls == null)
            {
                return;
            }

            var positive = uls.XPathSelectElement(@"UlsPositiveInteractionDiagram");
            if (positive != null)
            {
                foreach (var segments in positive.Elements("Segment"))
                {
                    // Each Segment gets a fresh instance resolved from the service locator, which
                    // is filled by its proxy and then appended. Lists are not cleared first, so
                    // reading into non-empty lists adds to what is already there.
                    var loc = ServiceLocator.Current.GetInstance<IInteractionDiagramSegment>();
                    loc.GetSerializerProxy<IInteractionDiagramSegment>().ContinueDeserialization(segments);
                    Value.UlsPositiveInteractionDiagram.Add(loc);
                }
            }

            var negative = uls.XPathSelectElement(@"UlsNegativeInteractionDiagram");
            if (negative != null)
            {
                foreach (var segments in negative.Elements("Segment"))
                {
                    var loc = ServiceLocator.Current.GetInstance<IInteractionDiagramSegment>();
                    loc.GetSerializerProxy<IInteractionDiagramSegment>().ContinueDeserialization(segments);
                    Value.UlsNegativeInteractionDiagram.Add(loc);
                }
            }

            var positiveOnlyConcrete = uls.XPathSelectElement(@"UlsPositiveDiagramInteractionOnlyConcrete");
            if (positiveOnlyConcrete != null)
            {
                foreach (var segments in positiveOnlyConcrete.Elements("Segment"))
                {
                    var loc = ServiceLocator.Current.GetInstance<IInteractionDiagramSegment>();
                    loc.GetSerializerProxy<IInteractionDiagramSegment>().ContinueDeserialization(segments);
                    Value.UlsPositiveDiagramInteractionOnlyConcrete.Add(loc);
                }
            }

            var negativeOnlyConcrete = uls.XPathSelectElement(@"UlsNegativeDiagramInteractionOnlyConcrete");
            if (negativeOnlyConcrete != null)
            {
                foreach (var segments in negativeOnlyConcrete.Elements("Segment"))
                {
                    var loc = ServiceLocator.Current.GetInstance<IInteractionDiagramSegment>();
                    loc.GetSerializerProxy<IInteractionDiagramSegment>().ContinueDeserialization(segments);
                    Value.UlsNegativeDiagramInteractionOnlyConcrete.Add(loc);
                }
            }
        }
    }

    /// <summary>
    /// Stores the scalar shear results as attributes on the current element, with no child
    /// elements.
    /// </summary>
    public class UlsShearResultsSerializer : ISerializerProxy<IShearResultsUls>, IXmlSerializable
    {
        public IShearResultsUls Value { get; set; }

        public XmlSchema GetSchema()
        {
            return (null);
        }

        public void WriteXml(XmlWriter writer)
        {
            // Forces are stored in meganewtons and areas in square metres, with the invariant
            // culture so the decimal point is always '.'. For example, 1250 kN is written as
            // "1.25".
            writer.WriteAttributeString("VRdc", Value.VRdc.Meganewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("VRdMax", Value.VRdMax.Meganewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("AsTrans", Value.AsTransAvailable.SquareMeters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("AsTransMin", Value.AsTransMin.SquareMeters.ToString(CultureInfo.InvariantCulture));
            // AsTransNeeded is stored under the attribute name AsRight, so the reader must use
            // that same name.
            writer.WriteAttributeString("AsRight", Value.AsTransNeeded.SquareMeters.ToString(CultureInfo.InvariantCulture));
            // A bool formats as "True" or "False", which Convert.ToBoolean reads back.
            writer.WriteAttributeString("IsValid", Value.IsValid.ToString(CultureInfo.InvariantCulture));
        }

        public void ReadXml(XmlReader reader)
        {
            throw (new NotSupportedException());
        }

        public void ContinueDeserialization(XElement? fromItem)
        {
            // Values are expected on a child named UlsShearResults of fromItem.
            var results = fromItem.XPathSelectElement(@"UlsShearResults");
            if (results == null)
            {
                return;
            }

            // The current value is passed as the fallback, so a missing attribute leaves the
            // property as it was. Unparseable text makes double.Parse throw.
            Value.VRdc = Force.FromMeganewtons(results.DoubleAttributeValue("VRdc", Value.VRdc.Meganewtons));
            Value.VRdMax = Force.FromMeganewtons(results.DoubleAttributeValue("VRdMax", Value.VRdMax.Meganewtons));
            Value.AsTransAvailable = Area.FromSquareMeters(results.DoubleAttributeValue("AsTrans", Value.AsTransAvailable.SquareMeters));
            Value.AsTransMin = Area.FromSquareMeters(results.DoubleAttributeValue("AsTransMin", Value.AsTransMin.SquareMeters));
            Value.AsTransNeeded = Area.FromSquareMeters(results.DoubleAttributeValue("AsRight", Value.AsTransNeeded.SquareMeters));
            Value.IsValid = results.BoolAttributeValue("IsValid", Value.IsValid);
        }
    }
    #endregion
}
