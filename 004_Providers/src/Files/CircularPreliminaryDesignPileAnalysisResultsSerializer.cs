/*
 * Maps preliminary pile design results to and from attributes on an XML element, without writing
 * or reading the element itself.
 */
using ScageBusinessLibrary.Results.Circular;
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnitsNet;

namespace Providers.Files;
public class CircularPreliminaryDesignPileAnalysisResultsSerializer : ISerializerProxy<ICircularPreliminaryDesignPileAnalysisResults>
{
    public XmlSchema GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// No start or end element is written here, so the caller must open the element first and close
    /// it afterwards.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {
        writer.WriteAttributeString("PileName", this.Value.PileName);
        // Quantities are written as plain numbers in metres or square metres using the invariant
        // culture, so a diameter of 1.2 m becomes "1.2" even under a culture that uses a decimal
        // comma.
        writer.WriteAttributeString("MinimumDiameter", this.Value.MinimumDiameter.Meters.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("TransversalSteelSection", this.Value.TransversalSteelSection.SquareMeters.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("LongitudinalMinimumSteelRatio", this.Value.LongitudinalMinimumSteelRatio.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("LongitudinalMinimumSteelSection", this.Value.LongitudinalMinimumSteelSection.SquareMeters.ToString(CultureInfo.InvariantCulture));
    }

    public ICircularPreliminaryDesignPileAnalysisResults Value { get; set; } = null!;

    /// <summary>
    /// Reads back the same attribute names and units that WriteXml writes. Each read takes the
    /// current property as its second argument, so Value must already hold an instance before this
    /// is called.
    /// </summary>
    public void ContinueDeserialization(XElement fromItem)
    {
        this.Value.PileName = fromItem.StringAttributeValue("PileName", this.Value.PileName);
        this.Value.MinimumDiameter = Length.FromMeters(fromItem.DoubleAttributeValue("MinimumDiameter", this.Value.MinimumDiameter.Meters));
        this.Value.TransversalSteelSection = Area.FromSquareMeters(fromItem.DoubleAttributeValue("TransversalSteelSection", this.Value.TransversalSteelSection.SquareMeters));
        this.Value.LongitudinalMinimumSteelRatio = fromItem.DoubleAttributeValue("LongitudinalMinimumSteelRatio", this.Value.LongitudinalMinimumSteelRatio);
        this.Value.LongitudinalMinimumSteelSection = Area.FromSquareMeters(fromItem.DoubleAttributeValue("LongitudinalMinimumSteelSection", this.Value.LongitudinalMinimumSteelSection.SquareMeters));
    }
}
