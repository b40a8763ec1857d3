/*
 * Writes a dictionary as XML and reads it back. Each entry becomes an item element that holds a
 * key element and a value element, and each of those holds the XmlSerializer form of its object.
 * For a string-to-int entry ("a", 1), that gives
 * <item><key><string>a</string></key><value><int>1</int></value></item>. As IXmlSerializable
 * requires, WriteXml leaves the enclosing element to its caller, and ReadXml consumes that
 * element. The other types declare contracts for saving a root entity, reading and saving project
 * files, encoding the engine's input, loading results and driving a wait window.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace QuaviFen.Serialization
{
    /// <summary>
    /// Dictionnaire sérialisable en XML : une suite d'éléments item (key, value)
    /// </summary>
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
            // IsEmptyElement has to be read before Read moves past the start tag. An empty
            // dictionary element has no end tag, so returning early avoids reading past it.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();
            if (wasEmpty) return;
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                // Whitespace and comment nodes between items are skipped, so only item elements
                // get parsed.
                if (reader.NodeType != XmlNodeType.Element) { reader.Read(); continue; }
                reader.ReadStartElement("item");
                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                // The indexer keeps the last value of a duplicated key, where Add would throw.
                this[key] = value;
                reader.ReadEndElement();
                reader.MoveToContent();
            }
            // Consumes the dictionary's own end tag, which leaves the reader just after the
            // element.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
            foreach (var pair in this)
            {
                writer.WriteStartElement("item");
                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, pair.Key);
                writer.WriteEndElement();
                writer.WriteStartElement("value");
                valueSerializer.Serialize(writer, pair.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }

    /// <summary>
    /// Base d'une entité racine enregistrée dans un fichier
    /// </summary>
    public abstract class SerializableDataCenter<T> where T : class
    {
        public abstract bool Save();

        protected abstract bool Save(string iStrFilePath);
    }

    /// <summary>
    /// Lecture / écriture d'un projet dans un fichier
    /// </summary>
    public interface IProjectCodec
    {
        Project Read(string filePath);

        void Save(Project project, string filePath);
    }

    /// <summary>
    /// Ecriture du fichier de données du moteur de calcul
    /// </summary>
    public interface IProjectEncoder
    {
        void Encode(Project project, string filePath);
    }

    /// <summary>
    /// Lecture des résultats d'un calcul
    /// </summary>
    public interface IResultDecoder
    {
        bool ChargeResultatsProjet(Project projet);
    }

    /// <summary>
    /// Fenêtre d'attente pendant un calcul
    /// </summary>
    public interface IWaitFormManager
    {
        bool IsSplashFormVisible { get; }

        void ShowWaitForm();

        void SendCommand(WaitFormCommand command, object argument);

        void CloseWaitForm();
    }

    /// <summary>
    /// Commandes de la fenêtre d'attente
    /// </summary>
    public enum WaitFormCommand
    {
        Init
    }
}
