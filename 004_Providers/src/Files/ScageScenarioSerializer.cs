/*
 * Writes a scenario's Id, Name, Description and IsFavorite as attributes and nests its project and
 * print parameters under Datas and PrintParameters elements; ContinueDeserialization fills a
 * scenario back from that layout. Both nested parts are handled by serializers obtained through
 * GetSerializerProxy, so this class only adds the wrapper elements and hands the writer or wrapper
 * element on.
 */
using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Print;
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    /// <summary>
    /// Serializer du scénario d'un ScageFile
    /// </summary>
    public class ScageScenarioSerializer : ISerializerProxy<IScageCase>, IXmlSerializable
    {
        #region Propriétés

        /// <summary>
        /// Valeur au niveau de l'interface
        /// </summary>
        public IScageCase Value { get; set; }

        #endregion Propriétés

        #region Methodes

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void WriteXml(XmlWriter writer)
        {
            // Guid.ToString uses the default hyphenated format, and bool.ToString writes "True" or
            // "False".
            writer.WriteAttributeString("Id", Value.Id.ToString());
            writer.WriteAttributeString("Name", Value.Name);
            writer.WriteAttributeString("Description", Value.Description);
            writer.WriteAttributeString("IsFavorite", Value.IsFavorite.ToString());

            writer.WriteStartElement("Datas");
            // The nested project is written only after every scenario attribute, because XmlWriter
            // cannot add attributes to an element once child content has started.
            Value.ScageProject.GetSerializerProxy<IScageProject>().WriteXml(writer); 
            writer.WriteEndElement();

            writer.WriteStartElement("PrintParameters");
            Value.PrintParameters.GetSerializerProxy<IPrintParameters>().WriteXml(writer);
            writer.WriteEndElement();

        }

        public void ReadXml(XmlReader reader)
        {
            // Reading from an XmlReader is not supported; scenarios are filled through
            // ContinueDeserialization.
            throw new NotSupportedException();
        }

        public void ContinueDeserialization(XElement fromItem)
        {
            // An absent or empty Id gives a fresh Guid and sets IdInitialized; a present but
            // malformed Id makes Guid.Parse throw FormatException.
            var id = fromItem.StringAttributeValue("Id", "");

            if (string.IsNullOrEmpty(id))
            {
                Value.Id = Guid.NewGuid();
                Value.IdInitialized = true;
            }
            else
            {
                Value.Id = Guid.Parse(id);
            }

            // Name and Description fall back to an empty string, discarding any current value,
            // while IsFavorite keeps its current value when the attribute is missing.
            Value.Name = fromItem.StringAttributeValue("Name", "");
            Value.Description = fromItem.StringAttributeValue("Description", "");
            Value.IsFavorite = fromItem.BoolAttributeValue("IsFavorite", Value.IsFavorite);

            var fromData = fromItem.XPathSelectElement("Datas");
            // Without a Datas element only the identity attributes are loaded; print parameters
            // are skipped too, even if present.
            if (fromData == null)
            {
                return;
            }

            Value.ScageProject.GetSerializerProxy<IScageProject>().ContinueDeserialization(fromData);

            var fromPrintParameters = fromItem.XPathSelectElement("PrintParameters");

            // fromPrintParameters is passed on even when the PrintParameters element is missing,
            // in which case it is null.
            Value.PrintParameters.GetSerializerProxy<IPrintParameters>().ContinueDeserialization(fromPrintParameters);
        }
        #endregion Methodes
    }
}
