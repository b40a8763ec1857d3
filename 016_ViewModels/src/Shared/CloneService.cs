/*
 * Deep-copies an object by round-tripping it through XML in a temporary file. The source object's
 * serializer proxy writes its content inside a "Clone" root element, then a fresh instance from
 * newInstanceProvider has that root element handed to its own proxy to fill itself. The copy never
 * shares references with the source, because everything passes through text.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Providers.Files;

namespace ViewModels.Shared;

public static class CloneService
{
    public static T Clone<T>(T objToClone, Func<T> newInstanceProvider) where T : class
    {
        var settings = new XmlWriterSettings { Indent = true, IndentChars = "    ", NewLineHandling = NewLineHandling.Entitize };
        // The temporary file is deleted once it has been read back.
        string path = Path.GetTempFileName();
        string rootName = "Clone";
        using (XmlWriter writer = XmlWriter.Create(path, settings))
        {
            writer.WriteStartDocument();
            writer.WriteStartElement(rootName);

            ISerializerProxy<T> serializerProxy = objToClone.GetSerializerProxy();
            serializerProxy.WriteXml(writer);

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        // The target is created only after the file is fully written and the writer is disposed,
        // so the reader sees a complete document.
        var clone = newInstanceProvider();

        using (XmlReader reader = XmlReader.Create(path))
        {
            reader.MoveToContent();
            // MoveToContent skips the XML declaration so that ReadFrom loads the whole "Clone"
            // element, children included, as a single XElement.
            var root = XNode.ReadFrom(reader) as XElement;
            ISerializerProxy<T> proxy = clone.GetSerializerProxy();
            proxy.ContinueDeserialization(root);
        }
        File.Delete(path);

        return clone;
    }

}
