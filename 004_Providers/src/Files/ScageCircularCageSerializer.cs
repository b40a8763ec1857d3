/*
 * Serializes a circular cage: the selected personalized level as an attribute, then cage
 * properties, concreting columns, cage elements and personalized levels as child sections.
 * WriteXml writes into an element the caller has opened. ContinueDeserialization receives the
 * parent, looks for a CircularCage child and returns without changes if it is absent. Nested
 * objects are created here, filled by their own serializer proxies and then added to the cage.
 * CircularSectionGeometry is handed down to each cage element proxy, which passes it on to its
 * longitudinal bars. Reading adds to the cage's existing collections without clearing them.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;
using System.Globalization;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    public class ScageCircularCageSerializer : ISerializerProxy<ICircularCage>, IXmlSerializable
    {
        public ICircularCage Value { get; set; }

        public ICircularSectionGeometry CircularSectionGeometry { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Only SelectedPersonnalizedLevel goes on the cage's own element, NaN when no level is
            // selected; everything else is written as child elements.
            writer.WriteAttributeString("SelectedPersonnalizedLevel", (Value.SelectedPersonnalizedLevel?.Meters ?? double.NaN).ToString(CultureInfo.InvariantCulture));

            writer.WriteStartElement("CageProperties");
            Value.CageProperties.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("ConcretingColumns");
            foreach (IConcretingColumn concretingColumn in Value.ConcretingColumnItems)
            {
                writer.WriteStartElement("ConcretingColumn");
                // Column coordinates and diameter are written in meters as invariant-culture
                // attributes under the same X, Y and D names the loader reads.
                writer.WriteAttributeString("X", concretingColumn.XPosition.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Y", concretingColumn.YPosition.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("D", concretingColumn.Diameter.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteStartElement("CageElementItems");
            foreach (var cageElement in Value.CageElementItems)
            {
                writer.WriteStartElement("CageElement");
                cageElement.GetSerializerProxy().WriteXml(writer);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteStartElement("PersonnalizedLevels");
            for (int i = 0; i < Value.PersonnalizedLevels.Count; i++)
            {
                writer.WriteStartElement("PersonnalizedLevel");
                writer.WriteAttributeString("Level", Value.PersonnalizedLevels[i].Meters.ToString(CultureInfo.InvariantCulture));
                // Names are paired with levels by index. When there are fewer names than levels,
                // the extra levels get an empty Name, so reading them back yields one name per
                // level.
                writer.WriteAttributeString("Name", i < Value.PersonnalizedLevelNames.Count ? Value.PersonnalizedLevelNames[i] : "");
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void ContinueDeserialization(System.Xml.Linq.XElement fromItem)
        {
            // The element passed in is the parent of CircularCage, one level above the element
            // WriteXml writes into.
            System.Xml.Linq.XElement circularCageElement = fromItem.XPathSelectElement("CircularCage");

            if (circularCageElement == null)
            {
                return;
            }

            // An absent attribute keeps the current selection, and NaN, whether read or kept, maps
            // back to no selection. For example, "2.5" restores a 2.5 m level, while "NaN" clears
            // it.
            var selectedLevel = circularCageElement.DoubleAttributeValue("SelectedPersonnalizedLevel", Value.SelectedPersonnalizedLevel?.Meters ?? double.NaN);
            Value.SelectedPersonnalizedLevel = double.IsNaN(selectedLevel) ? null : UnitsNet.Length.FromMeters(selectedLevel);

            // Cage properties receive the whole CircularCage element through their own proxy.
            Value.CageProperties.GetSerializerProxy().ContinueDeserialization(circularCageElement);

            System.Xml.Linq.XElement items = circularCageElement.XPathSelectElement("ConcretingColumns");
            if (items != null)
            {
                foreach (System.Xml.Linq.XElement circularCageItem in items.Elements("ConcretingColumn"))
                {
                    ConcretingColumn concretingColumn = new ConcretingColumn(Value);
                    // A missing coordinate or diameter becomes zero meters and is not rejected
                    // here.
                    concretingColumn.XPosition = UnitsNet.Length.FromMeters(circularCageItem.DoubleAttributeValue("X", 0));
                    concretingColumn.YPosition = UnitsNet.Length.FromMeters(circularCageItem.DoubleAttributeValue("Y", 0));
                    concretingColumn.Diameter = UnitsNet.Length.FromMeters(circularCageItem.DoubleAttributeValue("D", 0));
                    Value.AddConcretingColumn(concretingColumn);
                }
            }

            items = circularCageElement.XPathSelectElement("CageElementItems");
            if (items != null)
            {
                foreach (System.Xml.Linq.XElement circularCageItem in items.Elements("CageElement"))
                {
                    ICircularCageElement newitem = new CircularCageElement(Value);
                    // The cast relies on a circular cage element producing a
                    // ScageCircularCageElementSerializer. The geometry is set first so it can be
                    // forwarded to that element's longitudinal bars.
                    ScageCircularCageElementSerializer proxy = newitem.GetSerializerProxy() as ScageCircularCageElementSerializer;
                    proxy.CircularSectionGeometry = CircularSectionGeometry;
                    proxy.ContinueDeserialization(circularCageItem);
                    // The element is added only after its zones and bars have been read into it.
                    Value.AddCageElement(newitem);
                }
            }

            System.Xml.Linq.XElement level = circularCageElement.XPathSelectElement("PersonnalizedLevels");
            if (level != null)
            {
                foreach (System.Xml.Linq.XElement levelItem in level.Elements("PersonnalizedLevel"))
                {
                    // Levels and names are appended together, so the two lists stay the same
                    // length for every level read; a missing Level becomes zero.
                    var lengthValue = UnitsNet.Length.FromMeters(levelItem.DoubleAttributeValue("Level", 0));
                    var stringValue = levelItem.StringAttributeValue("Name", "");
                    Value.PersonnalizedLevels.Add(lengthValue);
                    Value.PersonnalizedLevelNames.Add(stringValue);
                }
            }
        }
    }
}
