/*
 * Serializes a rectangular cage: cage properties, concreting columns, bar group positions, cage
 * elements, personalized levels and, when present, cage results, each as a child section. WriteXml
 * writes into the element the caller opened. ContinueDeserialization is given the parent, finds
 * its Cage child and returns with nothing changed if there is none. Each nested item is created
 * with the cage as parent, filled by its own serializer proxy and then attached, so the reader and
 * the writer must agree on section and item names. No selected level and no level names are
 * written or read here.
 */
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Results;
using System.Globalization;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    public class ScageRectangularCageSerializer : ISerializerProxy<IRectangularCage>, IXmlSerializable
    {
        public IRectangularCage Value { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Sections are written in a fixed order, but the loader finds each one by name, so
            // loading does not depend on that order.
            writer.WriteStartElement("CageProperties");
            Value.CageProperties.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("ConcretingColumns");
            foreach (ScageBusinessLibrary.SharedCage.IConcretingColumn concretingColumn in Value.ConcretingColumnItems)
            {
                writer.WriteStartElement("ConcretingColumn");
                writer.WriteAttributeString("X", concretingColumn.XPosition.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Y", concretingColumn.YPosition.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("D", concretingColumn.Diameter.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteStartElement("BarGroupPositionItems");
            foreach (IBarGroupPosition r in Value.BarGroupPositionItems)
            {
                writer.WriteStartElement("BarGroupPosition");
                r.GetSerializerProxy().WriteXml(writer);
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
            // Only the level values are saved, with no Name attribute.
            foreach (var level in Value.PersonnalizedLevels)
            {
                writer.WriteStartElement("PersonnalizedLevel");
                writer.WriteAttributeString("Level", level.Meters.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            // CageResults is optional: the section is skipped when the cage has no results, and
            // the loader then leaves CageResults untouched.
            if (Value.CageResults != null)
            {
                writer.WriteStartElement("CageResults");
                Value.CageResults.GetSerializerProxy().WriteXml(writer);
                writer.WriteEndElement();
            }
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void ContinueDeserialization(System.Xml.Linq.XElement fromItem)
        {
            // The element passed in is the parent of Cage, one level above the element WriteXml
            // writes into.
            System.Xml.Linq.XElement cage = fromItem.XPathSelectElement("Cage");

            if (cage == null)
            {
                return;
            }

            // Cage properties receive the whole Cage element through their own proxy.
            Value.CageProperties.GetSerializerProxy().ContinueDeserialization(cage);

            System.Xml.Linq.XElement items = cage.XPathSelectElement("ConcretingColumns");
            if (items != null)
            {
                foreach (System.Xml.Linq.XElement cageItem in items.Elements("ConcretingColumn"))
                {
                    ScageBusinessLibrary.SharedCage.ConcretingColumn concretingColumn = new ScageBusinessLibrary.SharedCage.ConcretingColumn(Value);
                    // Missing coordinates or diameter load as zero meters.
                    concretingColumn.XPosition = UnitsNet.Length.FromMeters(cageItem.DoubleAttributeValue("X", 0));
                    concretingColumn.YPosition = UnitsNet.Length.FromMeters(cageItem.DoubleAttributeValue("Y", 0));
                    concretingColumn.Diameter = UnitsNet.Length.FromMeters(cageItem.DoubleAttributeValue("D", 0));
                    Value.AddConcretingColumn(concretingColumn);
                }
            }

            items = cage.XPathSelectElement("BarGroupPositionItems");
            if (items != null)
            {
                foreach (System.Xml.Linq.XElement cageItem in items.Elements("BarGroupPosition"))
                {
                    // Bar group positions go straight into BarGroupPositionItems, whereas columns
                    // and cage elements go through the cage's Add methods.
                    IBarGroupPosition newitem = new BarGroupPosition(Value);
                    newitem.GetSerializerProxy().ContinueDeserialization(cageItem);
                    Value.BarGroupPositionItems.Add(newitem);
                }
            }

            items = cage.XPathSelectElement("CageElementItems");
            if (items != null)
            {
                foreach (System.Xml.Linq.XElement cageItem in items.Elements("CageElement"))
                {
                    // Each cage element is fully read, including its zones and bars, before it is
                    // added to the cage.
                    IRectangularCageElement newitem = new RectangularCageElement(Value);
                    newitem.GetSerializerProxy().ContinueDeserialization(cageItem);
                    Value.AddCageElement(newitem);
                }
            }

            System.Xml.Linq.XElement level = cage.XPathSelectElement("PersonnalizedLevels");
            if (level != null)
            {
                foreach (System.Xml.Linq.XElement levelItem in level.Elements("PersonnalizedLevel"))
                {
                    UnitsNet.Length lengthValue = UnitsNet.Length.FromMeters(levelItem.DoubleAttributeValue("Level", 0));
                    // Levels are appended without clearing; a missing Level becomes zero.
                    Value.PersonnalizedLevels.Add(lengthValue);
                }
            }

            // cage results if presents 
            System.Xml.Linq.XElement cageResults = cage.XPathSelectElement("CageResults");
            if (cageResults != null)
            {
                // A fresh RectangularCageResults replaces any existing results before being
                // filled, so the saved values are not merged into old ones.
                Value.CageResults = new ScageBusinessLibrary.Results.RectangularCageResults();
                Value.CageResults.GetSerializerProxy().ContinueDeserialization(cageResults);
            }
        }
    }
}
