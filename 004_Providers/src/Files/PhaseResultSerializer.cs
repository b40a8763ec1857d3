using CommonServiceLocator;
using ScageBusinessLibrary.Results;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    /// <summary>
    /// Writes and reads the load results of a phase result; reading goes through
    /// ContinueDeserialization on an already built Value, not through ReadXml.
    /// </summary>
    public class PhaseResultSerializer : ISerializerProxy<IPhaseResult>, IXmlSerializable
    {
        public IPhaseResult Value { get; set; }

        /// <summary>
        /// Deserialize data unrelated to phase, as loads sections can only be done once a phase is created
        /// </summary>
        /// <param name="fromItem"></param>
        public void ContinueDeserialization(XElement fromItem)
        {
            // XmlSchema seeks to keep the <c>item.ReadXml(node)</c> pattern, we don't use it for those types because
            // they need some context to know what type is actually deserialized by the specific IFieldProvider
            var loadResultsRootNode = fromItem
                .XPathSelectElement("LoadResults");
            if (loadResultsRootNode != null)
            {
                foreach (var node in loadResultsRootNode.Elements("LoadResult"))
                {
                    // Each result comes from the service locator so the registered implementation
                    // decides the concrete type before its own proxy fills it.
                    var loadResult = ServiceLocator.Current.GetInstance<ILoadsSectionResults>();
                    loadResult.GetSerializerProxy().ContinueDeserialization(node);
                    // Results are appended, so Value.LoadResults must already exist and should be
                    // empty to avoid duplicates.
                    Value.LoadResults.Add(loadResult);
                }
            }
        }
        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new System.NotImplementedException(); }

        public void WriteXml(XmlWriter writer)
        {
            // The wrapper element is written even when LoadResults is null, so the reader always
            // finds an empty LoadResults node.
            writer.WriteStartElement("LoadResults");

            if (Value.LoadResults != null)
            {
                foreach (var item in Value.LoadResults)
                { 
                    writer.WriteStartElement("LoadResult");
                    item.GetSerializerProxy().WriteXml(writer);
                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
        }
    }
}
