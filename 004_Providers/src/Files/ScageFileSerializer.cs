/*
 * Reads and writes a whole project file: a ScageFile root carrying the name, the read-only flag
 * and the application version, followed by project infos, the reinforced concrete calculator and
 * every scenario. This serializer is the entry point, so ReadXml does the loading and
 * ContinueDeserialization is unsupported, the reverse of the nested serializers. Each part
 * delegates to its own serializer proxy. Scenarios are created through the service locator and
 * added to the project case manager in file order.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    public class ScageFileSerializer : ISerializerProxy<IScageFile>, IXmlSerializable
    {
        public IScageFile Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // XNode.ReadFrom consumes the current node from the reader, so the reader must be
            // positioned on the ScageFile element.
            XElement item = (XNode.ReadFrom(reader) as XElement);
            Value.ProjectInfos.Name = item?.Attribute("Name")?.Value;
            Value.IsReadOnly = item.BoolAttributeValue("IsReadOnly", Value.IsReadOnly);

            // The infos and calculator proxies receive the whole root element, not their Infos or
            // ReinforcedConcreteCalculator child.
            Value.ProjectInfos.GetSerializerProxy().ContinueDeserialization(item);
            Value.ReinforcedConcreteCalculator.GetSerializerProxy().ContinueDeserialization(item);

            XElement scenario = item.XPathSelectElement("Scenarios");
            if (scenario != null)
            {
                foreach (XElement projectItem in scenario.Elements("Scenario"))
                {
                    IScageCase newitem = CommonServiceLocator.ServiceLocator.Current.GetInstance<IScageCase>();
                    newitem.GetSerializerProxy().ContinueDeserialization(projectItem);
                    Value.ProjectCaseManager.Add(newitem);
                }
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartDocument();
            writer.WriteStartElement("ScageFile");
            writer.WriteAttributeString("Name", Value.ProjectInfos.Name);
            // The read-only flag is always saved as False. Version is written but not read back by
            // ReadXml.
            writer.WriteAttributeString("IsReadOnly", false.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Version", Reflexion.GetAppVersion());

            writer.WriteStartElement("Infos");
            Value.ProjectInfos.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement("ReinforcedConcreteCalculator");
            Value.ReinforcedConcreteCalculator.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("Scenarios");
            foreach (IScageCase item in Value.ProjectCaseManager.Cases)
            {
                writer.WriteStartElement("Scenario");
                item.GetSerializerProxy().WriteXml(writer);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        public void ContinueDeserialization(XElement fromItem)
        {
            throw new NotSupportedException();
        }
    }
}
