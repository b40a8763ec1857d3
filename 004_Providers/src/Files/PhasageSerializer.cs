/*
 * Saves and restores the phasage of a project. The selections go in attributes of the caller's
 * element, followed by parameters, shown graphs, envelopes, phases and phase sources as child
 * sections, with each repeated item written through its own serializer proxy. Links between
 * objects are stored as numbers, not nested copies: a phase holds its envelope's Number, and the
 * selections hold list positions. Reading therefore runs in a fixed order (envelopes, phases,
 * phase sources, then selections) so each number resolves against objects already added. Read
 * items come from the service locator and are passed to Value's Add methods; nothing here clears
 * the existing lists first.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;

namespace Providers.Files;

/// <summary>
/// Writes the phasage: its parameters (lengths in meters), the shown graphs, the envelopes, the
/// phases with the number of their envelope, the phase sources and the selected envelope and
/// phase. Phases are read before the phase sources, which refer to them. Reading starts from the
/// Phasage child of the given element; Project is the project being read.
/// </summary>
public class PhasageSerializer : ISerializerProxy<IPhasage>, IXmlSerializable
{
    public IPhasage Value { get; set; }

    /// <summary>
    /// Used only while reading, to tell phases whether the project's section type is circular; it
    /// may be null.
    /// </summary>
    public IScageProject Project { get; set; }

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
        // A selection is stored as its position in the list, or -1 when nothing is selected;
        // IndexOf also gives -1 for an item not in the list. Example: with the third envelope
        // selected, 2 is written.
        var envelopeIndex = Value.SelectedEnvelope == null ? -1 : Value.Envelopes.IndexOf(Value.SelectedEnvelope);
        var phaseIndex = Value.SelectedPhase == null ? -1 : Value.Phases.ToList().IndexOf(Value.SelectedPhase);
        writer.WriteAttributeString("SelectedEnvelope", envelopeIndex.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("SelectedPhase", phaseIndex.ToString(CultureInfo.InvariantCulture));

        // These attributes must come before the first child element, because an XmlWriter accepts
        // no attributes after element content.
        var parameters = Value.PhasageParameters;
        writer.WriteStartElement("PhasageParameters");
        writer.WriteAttributeString("LeftLegendOfGraph", parameters.LeftLegendOfGraph ?? "");
        writer.WriteAttributeString("RightLegendOfGraph", parameters.RightLegendOfGraph ?? "");
        writer.WriteAttributeString("MaxCalculationStep", parameters.MaxCalculationStep.Meters.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("ShowPhasesGraph", parameters.ShowPhasesGraph.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("ShowInitialMoment", parameters.ShowInitialMoment.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("Dbottom", parameters.Dbottom.Meters.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("Dtop", parameters.Dtop.Meters.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("Offset", parameters.Offset.Meters.ToString(CultureInfo.InvariantCulture));
        // An unset import bound is written as NaN, which the invariant culture formats as the text
        // NaN.
        writer.WriteAttributeString("KreaImportZTop", (parameters.KreaImportZTop?.Meters ?? double.NaN).ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("KreaImportZBottom", (parameters.KreaImportZBottom?.Meters ?? double.NaN).ToString(CultureInfo.InvariantCulture));
        writer.WriteEndElement();

        writer.WriteStartElement("DisplayedGraphs");
        foreach (var graph in Value.DisplayedGraphs)
        {
            writer.WriteStartElement("Graph");
            // Each graph is stored by its enum member name.
            writer.WriteAttributeString("Name", graph.ToString());
            writer.WriteEndElement();
        }
        writer.WriteEndElement();

        writer.WriteStartElement("Envelopes");
        foreach (var envelope in Value.Envelopes)
        {
            writer.WriteStartElement("Envelope");
            envelope.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();

        writer.WriteStartElement("Phases");
        foreach (var phase in Value.Phases)
        {
            writer.WriteStartElement("Phase");
            // The envelope is referred to by its Number rather than its position, so it is
            // resolved by Number when reading.
            writer.WriteAttributeString("RefEnvelope", (phase.RefEnvelope == null ? -1 : phase.RefEnvelope.Number).ToString(CultureInfo.InvariantCulture));
            if (phase.Color != null)
            {
                writer.WriteAttributeString("Color", phase.Color);
            }
            // Color and RefEnvelope are already on this element, so the phase proxy must not write
            // attributes with those names.
            phase.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();

        writer.WriteStartElement("PhaseSources");
        foreach (var phaseSource in Value.PhaseSources)
        {
            writer.WriteStartElement("PhaseSource");
            phaseSource.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
    }

    public void ContinueDeserialization(XElement fromItem)
    {
        // A missing Phasage element leaves Value untouched; each later section is optional too,
        // and a missing one keeps the current data.
        var item = fromItem.XPathSelectElement("Phasage");
        if (item == null)
        {
            return;
        }

        var parametersElement = item.XPathSelectElement("PhasageParameters");
        if (parametersElement != null)
        {
            var parameters = Value.PhasageParameters;
            parameters.LeftLegendOfGraph = parametersElement.StringAttributeValue("LeftLegendOfGraph", parameters.LeftLegendOfGraph);
            parameters.RightLegendOfGraph = parametersElement.StringAttributeValue("RightLegendOfGraph", parameters.RightLegendOfGraph);
            parameters.MaxCalculationStep = Length.FromMeters(parametersElement.DoubleAttributeValue("MaxCalculationStep", parameters.MaxCalculationStep.Meters));
            parameters.ShowPhasesGraph = parametersElement.BoolAttributeValue("ShowPhasesGraph", parameters.ShowPhasesGraph);
            parameters.ShowInitialMoment = parametersElement.BoolAttributeValue("ShowInitialMoment", parameters.ShowInitialMoment);
            parameters.Dbottom = Length.FromMeters(parametersElement.DoubleAttributeValue("Dbottom", parameters.Dbottom.Meters));
            parameters.Dtop = Length.FromMeters(parametersElement.DoubleAttributeValue("Dtop", parameters.Dtop.Meters));
            parameters.Offset = Length.FromMeters(parametersElement.DoubleAttributeValue("Offset", parameters.Offset.Meters));
            // An import bound not set is written NaN and read back as null.
            var kreaImportZTop = parametersElement.DoubleAttributeValue("KreaImportZTop", parameters.KreaImportZTop?.Meters ?? double.NaN);
            parameters.KreaImportZTop = double.IsNaN(kreaImportZTop) ? null : Length.FromMeters(kreaImportZTop);
            var kreaImportZBottom = parametersElement.DoubleAttributeValue("KreaImportZBottom", parameters.KreaImportZBottom?.Meters ?? double.NaN);
            parameters.KreaImportZBottom = double.IsNaN(kreaImportZBottom) ? null : Length.FromMeters(kreaImportZBottom);
        }

        var graphs = item.XPathSelectElement("DisplayedGraphs");
        if (graphs != null)
        {
            // The list is replaced, not merged, when the element exists; names that no longer
            // parse as an EnumGraph member are dropped silently rather than failing the load.
            Value.DisplayedGraphs = graphs.Elements("Graph")
                .Select(g => Enum.TryParse<EnumGraph>(g.StringAttributeValue("Name"), out var graph) ? (EnumGraph?)graph : null)
                .Where(g => g.HasValue)
                .Select(g => g!.Value)
                .ToList();
        }

        var envelopes = item.XPathSelectElement("Envelopes");
        if (envelopes != null)
        {
            foreach (var envelopeElement in envelopes.Elements("Envelope"))
            {
                // A fresh envelope is made for each element and filled before it is added to
                // Value.
                var envelope = ServiceLocator.Current.GetInstance<IEnvelope>();
                envelope.GetSerializerProxy().ContinueDeserialization(envelopeElement);
                Value.AddEnvelope(envelope);
            }
        }

        var phases = item.XPathSelectElement("Phases");
        if (phases != null)
        {
            foreach (var phaseElement in phases.Elements("Phase"))
            {
                var phase = ServiceLocator.Current.GetInstance<IPhase>();
                phase.GetSerializerProxy().ContinueDeserialization(phaseElement);
                // Color is applied after the phase's own proxy has run, with the color the proxy
                // left as the default argument.
                phase.Color = phaseElement.StringAttributeValue("Color", phase.Color);
                var envelopeNumber = phaseElement.IntAttributeValue("RefEnvelope", -1);
                // Matches by envelope Number among the envelopes read above; a number that matches
                // no envelope leaves RefEnvelope null.
                phase.RefEnvelope = Value.Envelopes.FirstOrDefault(e => e.Number == envelopeNumber);
                // With Project null the null-conditional chain yields null, which does not equal
                // Circular, so false is passed.
                phase.FillAvailableBendingModes(Project?.CalculationParameters.SectionType == ScageBusinessLibrary.CalcParameters.WallSectionType.Circular);
                Value.AddPhase(phase);
            }
        }

        var phaseSources = item.XPathSelectElement("PhaseSources");
        if (phaseSources != null)
        {
            foreach (var phaseSourceElement in phaseSources.Elements("PhaseSource"))
            {
                var phaseSource = ServiceLocator.Current.GetInstance<IPhaseSource>();
                // The phase source's proxy must be a PhaseSourceSerializer; it is given Value
                // before reading so it can refer to the phases added above.
                var proxy = phaseSource.GetSerializerProxy() as PhaseSourceSerializer;
                proxy!.Phasage = Value;
                proxy.ContinueDeserialization(phaseSourceElement);
                Value.AddPhaseSource(phaseSource);
            }
        }

        // Selections are restored last, against the lists as filled above. An index of -1, or one
        // past the list's end, leaves the current selection unchanged. Example: SelectedPhase 1
        // with two phases selects the second.
        var envelopeIndex = item.IntAttributeValue("SelectedEnvelope", -1);
        if (envelopeIndex >= 0 && envelopeIndex < Value.Envelopes.Count)
        {
            Value.SelectedEnvelope = Value.Envelopes[envelopeIndex];
        }
        var phaseIndex = item.IntAttributeValue("SelectedPhase", -1);
        if (phaseIndex >= 0 && phaseIndex < Value.Phases.Count)
        {
            Value.SelectedPhase = Value.Phases[phaseIndex];
        }
    }
}
