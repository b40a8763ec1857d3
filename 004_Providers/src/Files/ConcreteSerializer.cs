using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using ScageBusinessLibrary.Wall;

namespace Providers.Files
{
    /// <summary>
    /// Writes the concrete class (name and Fck in megapascals); the other values are derived from
    /// Fck. Reading starts from the ReinforcedConcrete child of the given element.
    /// </summary>
    public class ConcreteSerializer : ISerializerProxy<IConcrete>, IXmlSerializable
    {
        public IConcrete Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("ConcreteName", Value.ConcreteName);
            writer.WriteAttributeString("Fck", Value.Fck.Megapascals.ToString(CultureInfo.InvariantCulture));
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void ContinueDeserialization(XElement fromItem)
        {
            var item = fromItem.XPathSelectElement("ReinforcedConcrete");
            if (item == null)
            {
                return;
            }

            Value.ConcreteName = item.StringAttributeValue("ConcreteName", Value.ConcreteName);
            Value.Fck = Pressure.FromMegapascals(item.DoubleAttributeValue("Fck", Value.Fck.Megapascals));
        }
    }
}
