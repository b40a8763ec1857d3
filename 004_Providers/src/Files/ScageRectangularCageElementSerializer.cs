/*
 * Writes and reads one rectangular cage element: its number and top and bottom levels as
 * attributes, then wrapped lists of transversal zones and longitudinal bars. WriteXml fills an
 * element already opened by the caller. ContinueDeserialization reads the same layout; it
 * constructs each child, lets the child's own proxy fill it and then adds it to the element.
 * ReadXml throws NotSupportedException.
 */
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Shared;
using System.Globalization;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    public class ScageRectangularCageElementSerializer : ISerializerProxy<IRectangularCageElement>, IXmlSerializable
    {
        public IRectangularCageElement Value { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Values are written with the invariant culture; for example, a Zbottom of 0.25 m is
            // written as "0.25".
            writer.WriteAttributeString("Number", Value.Number.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Ztop", Value.Ztop.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Zbottom", Value.Zbottom.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteStartElement("TransversalZoneItems");
            foreach (var transversalZone in Value.GetTransversalZoneItems())
            {
                writer.WriteStartElement("TransversalZone");
                transversalZone.GetSerializerProxy().WriteXml(writer);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteStartElement("LongitudinalBarItems");
            foreach (var longitudinalBar in Value.GetLongitudinalBarItems())
            {
                writer.WriteStartElement("LongitudinalBar");
                longitudinalBar.GetSerializerProxy().WriteXml(writer);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        public void ContinueDeserialization(System.Xml.Linq.XElement fromItem)
        {
            // A missing attribute keeps the current value, so an element without Zbottom keeps its
            // existing bottom level.
            Value.Number = fromItem.IntAttributeValue("Number", Value.Number);
            Value.Ztop = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("Ztop", Value.Ztop.Meters));
            Value.Zbottom = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("Zbottom", Value.Zbottom.Meters));
            var transversal = fromItem.XPathSelectElement("TransversalZoneItems");
            if (transversal != null)
            {
                foreach (var item in transversal.Elements("TransversalZone"))
                {
                    // Zones need only the parent element at construction. Each is filled from its
                    // TransversalZone element before being added, keeping file order.
                    IRectangularTransversalZone newitem = new ScageBusinessLibrary.RectangularCage.RectangularTransversalZone(Value);
                    newitem.GetSerializerProxy().ContinueDeserialization(item);
                    Value.AddTransversalZone(newitem);
                }
            }

            transversal = fromItem.XPathSelectElement("LongitudinalBarItems");
            if (transversal != null)
            {
                foreach (var item in transversal.Elements("LongitudinalBar"))
                {
                    // Each bar begins with a bar type fetched from the provider by name, resolved
                    // anew for every bar. It then takes its saved values through its own proxy
                    // before being added.
                    IRectangularLongitudinalBar newitem = new RectangularLongitudinalBar(Value, CommonServiceLocator.ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName(""));
                    newitem.GetSerializerProxy().ContinueDeserialization(item);
                    Value.AddLongitudinalBar(newitem, false);
                }
            }
        }
    }
}
