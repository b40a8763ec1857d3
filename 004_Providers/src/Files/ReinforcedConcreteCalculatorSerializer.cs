/*
 * Writes a reinforced-concrete calculator's print flag, calculation parameters, wall material and
 * two lists of design parameters to XML, and restores them. WriteXml writes into the element the
 * caller opened. ContinueDeserialization looks for a ReinforcedConcreteCalculator child of the
 * element it is given, so the caller must give the wrapping element that name. Calculation
 * parameters are read before the circular list, because each circular proxy takes its section
 * geometry from them.
 */
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;

namespace Providers.Files;

public class ReinforcedConcreteCalculatorSerializer : ISerializerProxy<IReinforcedConcreteCalculator>, IXmlSerializable
{
    #region ISerializerProxy<IReinforcedConcreteCalculator> Members
    public IReinforcedConcreteCalculator Value { get; set; }
    #endregion

    public XmlSchema? GetSchema()
    {
        return null;
    }

    public void WriteXml(XmlWriter writer)
    {
        writer.WriteAttributeString("PrintCalculator", Value.PrintCalculator.ToString());

        writer.WriteStartElement("CalculationParameters");
        Value.CalculationParameters.GetSerializerProxy().WriteXml(writer);
        writer.WriteEndElement();

        writer.WriteStartElement("WallMaterial");
        Value.WallMaterial.GetSerializerProxy().WriteXml(writer);
        writer.WriteEndElement();

        writer.WriteStartElement("DesignParameters");
        // Both lists use Parameters elements. Only their container, DesignParameters or
        // CircularDesignParameters, tells the two kinds apart.
        foreach (var item in Value.DesignParameters)
        {
            writer.WriteStartElement("Parameters");
            item.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();

        writer.WriteStartElement("CircularDesignParameters");
        foreach (var item in Value.CircularDesignParameters)
        {
            writer.WriteStartElement("Parameters");
            item.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
    }

    public void ReadXml(XmlReader reader)
    {
        throw new NotSupportedException();
    }


    public void ContinueDeserialization(XElement fromItem)
    {
        var item = fromItem.XPathSelectElement("ReinforcedConcreteCalculator");
        // Without the child element, the calculator is left unchanged.
        if (item == null)
        {
            return;
        }
        Value.PrintCalculator = item.BoolAttributeValue("PrintCalculator", Value.PrintCalculator);

        // The sub-proxies receive the inner element, not the one passed to this method.
        Value.CalculationParameters.GetSerializerProxy().ContinueDeserialization(item);
        Value.WallMaterial.GetSerializerProxy().ContinueDeserialization(item);

        var p = item.XPathSelectElement("DesignParameters");
        if (p != null)
        {
            // Entries read here are appended to the existing list, which is not cleared first.
            foreach (var l in p.Elements("Parameters"))
            {
                var md = ServiceLocator.Current.GetInstance<ISectionCalculationParameters>();
                md.GetSerializerProxy().ContinueDeserialization(l);
                Value.DesignParameters.Add(md);
            }
        }

        var circular = item.XPathSelectElement("CircularDesignParameters");
        if (circular != null)
        {
            foreach (var l in circular.Elements("Parameters"))
            {
                var md = ServiceLocator.Current.GetInstance<ICircularDesignParameters>();

                var proxy = md.GetSerializerProxy() as CircularDesignParametersSerializer;
                // The geometry must be set before ContinueDeserialization runs. A proxy that is
                // not a CircularDesignParametersSerializer makes proxy null, and this line throws.
                proxy!.CircularSectionGeometry = Value.CalculationParameters.CircularSectionGeometry;
                proxy.ContinueDeserialization(l);
                Value.CircularDesignParameters.Add(md);
            }
        }
    }
}
