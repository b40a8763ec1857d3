/*
 * Saves the preliminary design as two change flags in attributes, each research parameter set in
 * its own named child, and three torsor lists in named containers, then restores them into the
 * existing Value. Nested objects are written through their own serializer proxies inside elements
 * opened here, and read back by handing those proxies elements found here. Torsor lists are
 * rebuilt as new lists of new instances, while the research parameter objects are filled in place
 * and never created. Loading starts from the CircularPreliminaryDesign child of the element passed
 * in.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using CommonServiceLocator;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.PreliminaryDesign;

namespace Providers.Files;

/// <summary>
/// Writes the pile preliminary design and interaction diagram inputs: both sets of research
/// parameters, the pile torsors and the result torsors of the diagram generator. The kernel
/// results are kept in the result file, not here. Reading starts from the
/// CircularPreliminaryDesign child of the given element.
/// </summary>
public class CircularPreliminaryDesignSerializer : ISerializerProxy<ICircularPreliminaryDesign>, IXmlSerializable
{
    public ICircularPreliminaryDesign Value { get; set; }

    public XmlSchema? GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        throw new NotSupportedException();
    }

    public void WriteXml(XmlWriter writer)
    {
        // Booleans are written as "True" or "False" and read back with BoolAttributeValue.
        writer.WriteAttributeString("PilePreliminaryDesignHasChanged", Value.PilePreliminaryDesignHasChanged.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("CircularPreliminaryDesignInteractionDiagramHasChanged", Value.CircularPreliminaryDesignInteractionDiagramHasChanged.ToString(CultureInfo.InvariantCulture));

        // A null parameter set writes no element at all.
        if (Value.CircularPreliminaryDesignResearchParameters != null)
        {
            writer.WriteStartElement("CircularPreliminaryDesignResearchParameters");
            Value.CircularPreliminaryDesignResearchParameters.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }

        if (Value.InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters != null)
        {
            writer.WriteStartElement("InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters");
            Value.InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }

        WriteTorsors(writer, "CircularTorsorPreliminaryDesignItems", Value.CircularTorsorPreliminaryDesignItems);
        WriteTorsors(writer, "InteractionDiagramGeneratorUlsResultTorsors", Value.InteractionDiagramGeneratorCircularPreliminaryDesignUlsResultTorsors);
        WriteTorsors(writer, "InteractionDiagramGeneratorSlsResultTorsors", Value.InteractionDiagramGeneratorCircularPreliminaryDesignSlsResultTorsors);
    }

    /// <summary>
    /// A null list writes nothing, while an empty list writes an empty container. ReadTorsors keeps
    /// the current list in the first case and returns an empty list in the second.
    /// </summary>
    private static void WriteTorsors(XmlWriter writer, string name, List<ICircularTorsorPreliminaryDesign> torsors)
    {
        if (torsors == null)
        {
            return;
        }

        writer.WriteStartElement(name);
        foreach (var torsor in torsors)
        {
            writer.WriteStartElement("CircularTorsorPreliminaryDesign");
            torsor.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
    }

    /// <summary>
    /// Returns the current list untouched when the container is missing, and otherwise a new list
    /// built from the container's torsor elements. For example, a container holding three
    /// CircularTorsorPreliminaryDesign children yields a new list of three, and the old list object
    /// is dropped rather than cleared.
    /// </summary>
    private static List<ICircularTorsorPreliminaryDesign> ReadTorsors(XElement item, string name, List<ICircularTorsorPreliminaryDesign> current)
    {
        var container = item.XPathSelectElement(name);
        if (container == null)
        {
            return current;
        }

        var torsors = new List<ICircularTorsorPreliminaryDesign>();
        foreach (var torsorElement in container.Elements("CircularTorsorPreliminaryDesign"))
        {
            var torsor = ServiceLocator.Current.GetInstance<ICircularTorsorPreliminaryDesign>();
            // Each torsor proxy gets its own element, which is the element
            // CircularTorsorPreliminaryDesignSerializer reads its attributes from.
            torsor.GetSerializerProxy().ContinueDeserialization(torsorElement);
            torsors.Add(torsor);
        }
        return torsors;
    }

    public void ContinueDeserialization(XElement fromItem)
    {
        var item = fromItem.XPathSelectElement("CircularPreliminaryDesign");
        if (item == null)
        {
            return;
        }

        Value.PilePreliminaryDesignHasChanged = item.BoolAttributeValue("PilePreliminaryDesignHasChanged", Value.PilePreliminaryDesignHasChanged);
        Value.CircularPreliminaryDesignInteractionDiagramHasChanged = item.BoolAttributeValue("CircularPreliminaryDesignInteractionDiagramHasChanged", Value.CircularPreliminaryDesignInteractionDiagramHasChanged);

        // Both parameter proxies get the CircularPreliminaryDesign element, not a child of their
        // own. A null parameter object is skipped rather than created, so its saved values are not
        // loaded.
        Value.CircularPreliminaryDesignResearchParameters?.GetSerializerProxy().ContinueDeserialization(item);
        Value.InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters?.GetSerializerProxy().ContinueDeserialization(item);

        // The assignment is needed because ReadTorsors may return a new list instead of filling
        // the current one.
        Value.CircularTorsorPreliminaryDesignItems = ReadTorsors(item, "CircularTorsorPreliminaryDesignItems", Value.CircularTorsorPreliminaryDesignItems);
        Value.InteractionDiagramGeneratorCircularPreliminaryDesignUlsResultTorsors = ReadTorsors(item, "InteractionDiagramGeneratorUlsResultTorsors", Value.InteractionDiagramGeneratorCircularPreliminaryDesignUlsResultTorsors);
        Value.InteractionDiagramGeneratorCircularPreliminaryDesignSlsResultTorsors = ReadTorsors(item, "InteractionDiagramGeneratorSlsResultTorsors", Value.InteractionDiagramGeneratorCircularPreliminaryDesignSlsResultTorsors);
    }
}
