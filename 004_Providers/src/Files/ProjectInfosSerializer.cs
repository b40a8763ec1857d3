/*
 * Saves and restores the project information: its settings as attributes, the project file path as
 * a child element, and the source file paths as a list of Path elements. WriteXml writes into
 * whatever element the caller has open, but ContinueDeserialization reads a child named "Infos" of
 * the node it is given. The caller must therefore name the written element "Infos" and pass its
 * parent when reading.
 */
using ScageBusinessLibrary.Options;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    public class ProjectInfosSerializer : ISerializerProxy<IProjectInfos>, IXmlSerializable
    {
        public IProjectInfos Value { get; set; }

        public XmlSchema GetSchema() { return null; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("CalculationSection", Value.CalculationSection);
            writer.WriteAttributeString("Source", Value.ProgramSource.ToString());
            writer.WriteAttributeString("UnitSystem", Value.UnitSystem.ToString());
            writer.WriteAttributeString("LandMark", Value.LandMark.ToString());
            writer.WriteAttributeString("PersonnalizedLandmark", Value.PersonnalizedLandmark);
            writer.WriteAttributeString("WkMaxCoefficient", Value.WkMaxCoefficient.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // This value is passed through ToString with the invariant culture, matching
            // WkMaxCoefficient.
            writer.WriteAttributeString("EnableCrackOpening", Value.EnableCrackOpening.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteElementString("ProjectFilePath", Value.ProjectFilePath);
            writer.WriteStartElement("SourceFilesPath");
            foreach (var item in Value.SourceFilesPath)
            {
                writer.WriteElementString("Path", item);
            }
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader) { throw new System.NotSupportedException(); }

        public void ContinueDeserialization(XElement fromItem)
        {
            var infosNode = fromItem
                .XPathSelectElement("Infos");

            // Without an Infos child nothing is read and Value keeps all its current values.
            if (infosNode == null)
                return;

            Value.CalculationSection = infosNode.StringAttributeValue("CalculationSection", Value.CalculationSection);
            Value.ProgramSource = infosNode.EnumAttributeValue("Source", Value.ProgramSource);
            Value.UnitSystem = infosNode.EnumAttributeValue("UnitSystem", Value.UnitSystem);
            Value.LandMark = infosNode.EnumAttributeValue("LandMark", Value.LandMark);
            Value.PersonnalizedLandmark = infosNode.StringAttributeValue("PersonnalizedLandmark", Value.PersonnalizedLandmark);
            var unityNode = infosNode
                .XPathSelectElement("ProjectFilePath");
                
            // The path is the element's text. A missing element keeps the current path.
            Value.ProjectFilePath = unityNode?.Value ?? Value.ProjectFilePath;
            Value.WkMaxCoefficient = infosNode.DoubleAttributeValue("WkMaxCoefficient", Value.WkMaxCoefficient);
            Value.EnableCrackOpening = infosNode.BoolAttributeValue("EnableCrackOpening", Value.EnableCrackOpening);
            var sourcePathNode = infosNode
                .XPathSelectElement("SourceFilesPath");
            if (sourcePathNode == null)
                return;

            // Paths are appended without clearing SourceFilesPath, so reading into a Value that
            // already holds paths keeps them, and the same path can appear twice.
            foreach (var item in sourcePathNode.Elements("Path"))
            {
                Value.SourceFilesPath.Add(item.Value);
            }
        }
    }
}
