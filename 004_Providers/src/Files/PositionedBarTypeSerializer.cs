/*
 * Saves and restores one positioned bar of a circular cage: its number, polar angle in degrees,
 * bar type name and edge distance. Older files may store a radius "R" instead, which is converted
 * to an edge distance using CircularSectionGeometry.
 */
using CommonServiceLocator;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Shared;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Providers.Files
{
    public class PositionedBarTypeSerializer : ISerializerProxy<IPositionedBarType>, IXmlSerializable
    {
        public IPositionedBarType Value { get; set; }

        public ICircularSectionGeometry CircularSectionGeometry { get; set; }

        public XmlSchema GetSchema() { return null; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("Number", Value.Number.ToString());
            // The angle is stored under the attribute name "Alpha", in degrees.
            writer.WriteAttributeString("Alpha", Value.PolarAngle.Degrees.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("BarType", Value.BarType.Name);
            writer.WriteAttributeString("EdgeDistance", Value.EdgeDistance.Meters.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public void ReadXml(XmlReader reader) { throw new System.NotSupportedException(); }

        public void ContinueDeserialization(XElement fromItem)
        {
            Value.Number = fromItem.IntAttributeValue("Number", Value.Number);
            Value.PolarAngle = UnitsNet.Angle.FromDegrees(fromItem.DoubleAttributeValue("Alpha", Value.PolarAngle.Degrees));
            // The bar type is resolved by name through IBarTypeProvider, defaulting to "HA16". It
            // must be set before the radius conversion below, which uses its diameter.
            Value.BarType = ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName(fromItem.StringAttributeValue("BarType", "HA16"));
            var radius = fromItem.DoubleAttributeValue("R", double.NaN);
            if (!double.IsNaN(radius))
            {
                // For example, a diameter of 1.0 m, R = 0.4 m and a bar overall diameter of 0.02 m
                // give 0.5 - 0.4 - 0.01 = 0.09 m. CircularSectionGeometry must be set whenever R
                // is present.
                Value.EdgeDistance = CircularSectionGeometry.Diameter / 2 - UnitsNet.Length.FromMeters(radius) - Value.BarType.OverallDiameter / 2;
            }
            else
            {
                Value.EdgeDistance = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("EdgeDistance", Value.EdgeDistance.Meters));
            }
        }
    }
}
