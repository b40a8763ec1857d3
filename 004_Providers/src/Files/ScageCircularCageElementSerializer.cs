/*
 * Writes and reads one circular cage element: its number and top and bottom levels as attributes,
 * then its transversal zones and longitudinal bars as wrapped child elements. WriteXml fills the
 * element the caller has already opened. ContinueDeserialization reads the same layout back from
 * an XElement; it builds each child object, lets that child's own serializer proxy fill it, and
 * then adds it. The parent cage serializer sets CircularSectionGeometry before reading, so the
 * geometry can be forwarded to each longitudinal bar proxy. ReadXml throws NotSupportedException,
 * so loading goes only through ContinueDeserialization.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Shared;
using System.Globalization;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    public class ScageCircularCageElementSerializer : ISerializerProxy<ICircularCageElement>, IXmlSerializable
    {
        public ICircularCageElement Value { get; set; }

        public ICircularSectionGeometry CircularSectionGeometry { get; set; }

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
            // Numbers and meter values use the invariant culture, so a Ztop of 1.5 m is written as
            // "1.5" whatever the machine's locale.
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
            // Each attribute falls back to the element's current value, so a missing Number, Ztop
            // or Zbottom leaves that property as it was instead of zeroing it.
            Value.Number = fromItem.IntAttributeValue("Number", Value.Number);
            Value.Ztop = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("Ztop", Value.Ztop.Meters));
            Value.Zbottom = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("Zbottom", Value.Zbottom.Meters));

            System.Xml.Linq.XElement transversal = fromItem.XPathSelectElement("TransversalZoneItems");
            if (transversal != null)
            {
                // Both providers are resolved once for the whole TransversalZoneItems block and
                // shared by every zone created in the loop.
                IBarTypeProvider barTypeProvider = CommonServiceLocator.ServiceLocator.Current.GetInstance<IBarTypeProvider>();
                IRingFoldingProvider foldingProvider = CommonServiceLocator.ServiceLocator.Current.GetInstance<IRingFoldingProvider>();
                foreach (System.Xml.Linq.XElement item in transversal.Elements("TransversalZone"))
                {
                    // Each zone starts with a ring built from the first folding and a bar type
                    // fetched by name. The zone's own proxy then reads the saved values, and only
                    // after that is the zone added to the element, keeping file order.
                    ICircularTransversalZone newitem = new CircularTransversalZone(Value, new Ring(Value.ParentCircularCage, foldingProvider.GetFirstFolding(), barTypeProvider.GetBarTypeByName("")));
                    ICircularTransversalZone transversalZone = newitem;
                    transversalZone.GetSerializerProxy().ContinueDeserialization(item);
                    Value.AddTransversalZone(newitem);
                }
            }

            transversal = fromItem.XPathSelectElement("LongitudinalBarItems");
            if (transversal != null)
            {
                foreach (System.Xml.Linq.XElement item in transversal.Elements("LongitudinalBar"))
                {
                    ICircularLongitudinalBar newitem = new CircularLongitudinalBar(Value, new CircularLongitudinalBarWizard(CommonServiceLocator.ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName("")));
                    // The cast relies on the bar's proxy being a
                    // CircularLongitudinalBarSerializer. The geometry is assigned before
                    // ContinueDeserialization, so it is available while the bar is read.
                    CircularLongitudinalBarSerializer proxy = newitem.GetSerializerProxy() as CircularLongitudinalBarSerializer;
                    proxy.CircularSectionGeometry = CircularSectionGeometry;
                    proxy.ContinueDeserialization(item);
                    Value.AddLongitudinalBar(newitem, false);
                }
            }
        }
    }
}
