/*
 * Writes a project to XML and restores it from a parsed element, handing each part of the project
 * to the serializer proxy that part provides. WriteXml puts WorkWidth on the current element and
 * writes each part into its own named child element. ContinueDeserialization passes the same outer
 * element to every part's proxy and leaves each proxy to find its own data. On reading,
 * CalculationParameters must be restored before the circular cage, because the cage proxy takes
 * its section geometry from it. The phasage proxy must also be given the project before it reads.
 */
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Wall;

namespace Providers.Files;

public class ProjectSerializer : ISerializerProxy<IScageProject>, IXmlSerializable
{
    #region Implémentation de ISerializerProxy

    public IScageProject Value { get; set; }
    #endregion

    #region Implements IXmlSerializable
    public XmlSchema? GetSchema()
    {
        return null;
    }

    public void WriteXml(XmlWriter writer)
    {
        // This must come before any WriteStartElement, because XmlWriter only accepts attributes
        // ahead of an element's content. It uses the current culture's ToString.
        writer.WriteAttributeString("WorkWidth", Value.WorkWidth.ToString());

        writer.WriteStartElement("CalculationParameters");
        Value.CalculationParameters.GetSerializerProxy().WriteXml(writer);
        writer.WriteEndElement();

        writer.WriteStartElement("WallMaterial");
        Value.WallMaterial.GetSerializerProxy().WriteXml(writer);
        writer.WriteEndElement();

        writer.WriteStartElement("Phasage");
        Value.Phasage.GetSerializerProxy().WriteXml(writer);
        writer.WriteEndElement();

        // Writes one Parameters child for each design parameter set, in list order.
        // ContinueDeserialization rebuilds the list from these children.
        writer.WriteStartElement("CrossSectionsCalculator");

        foreach (var item in Value.CrossSectionsCalculator.DesignParameters)
        {
            writer.WriteStartElement("Parameters");
            item.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }

        writer.WriteEndElement();

        writer.WriteStartElement("Cage");
        Value.Cage.GetSerializerProxy().WriteXml(writer);
        writer.WriteEndElement();

        writer.WriteStartElement("CircularCage");
        Value.CircularCage.GetSerializerProxy().WriteXml(writer);
        writer.WriteEndElement();

        writer.WriteStartElement("CircularPreliminaryDesign");
        Value.CircularPreliminaryDesign.GetSerializerProxy().WriteXml(writer);
        writer.WriteEndElement();


    }

    public void ReadXml(XmlReader reader)
    {
        throw new NotSupportedException();
    }

    public void ContinueDeserialization(XElement fromItem)
    {
        Value.CalculationParameters.GetSerializerProxy().ContinueDeserialization(fromItem);
        Value.WallMaterial.GetSerializerProxy().ContinueDeserialization(fromItem);
        var p = Value.Phasage.GetSerializerProxy() as PhasageSerializer;
        // Project must be set before ContinueDeserialization runs. If the proxy is not a
        // PhasageSerializer, p is null and this line throws.
        p!.Project = Value;

        p.ContinueDeserialization(fromItem);
        Value.Cage.GetSerializerProxy().ContinueDeserialization(fromItem);


        var s = Value.CircularCage.GetSerializerProxy() as ScageCircularCageSerializer;
        // This relies on CalculationParameters having been read above. Reversing the order would
        // hand the cage the geometry from before loading.
        s!.CircularSectionGeometry = Value.CalculationParameters.CircularSectionGeometry;
        s.ContinueDeserialization(fromItem);

        Value.CircularPreliminaryDesign.GetSerializerProxy().ContinueDeserialization(fromItem);

        Value.WorkWidth = fromItem.EnumAttributeValue("WorkWidth", Value.WorkWidth);


        var parametersContainer = fromItem.XPathSelectElement("CrossSectionsCalculator");
        if (parametersContainer != null)
            foreach (var item in parametersContainer.Elements("Parameters"))
            {
                var ps = ServiceLocator.Current.GetInstance<ISectionCalculationParameters>();
                ps.GetSerializerProxy().ContinueDeserialization(item);
                Value.CrossSectionsCalculator.DesignParameters.Add(ps);
            }
    }
    #endregion

}
