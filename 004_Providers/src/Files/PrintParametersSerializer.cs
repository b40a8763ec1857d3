/*
 * Saves and restores the print options as one flat set of boolean attributes on a single element.
 * The values span four groups: the general flags, RectangularPrintParameters,
 * CircularPrintParameters and CircularPreliminaryDesignPrintParameters. Every group lands on the
 * same element with unprefixed names, so attribute names must stay distinct across all groups.
 * WriteXml and ContinueDeserialization list the same attributes under the same names, and a new
 * flag has to be added to both.
 */
using ScageBusinessLibrary.Print;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Providers.Files
{
    public class PrintParametersSerializer : ISerializerProxy<IPrintParameters>, IXmlSerializable
    {
        public IPrintParameters Value { get; set; }

        public void ContinueDeserialization(XElement xmlNode)
        {
            // A null node leaves Value untouched. Callers can pass the result of a lookup that
            // found nothing.
            if (xmlNode == null)
                return;

            // Every attribute falls back to the value Value already holds. A file lacking some
            // flags keeps the current settings for them, and only the flags present are
            // overwritten.
            Value.IsCaseToPrint = xmlNode.BoolAttributeValue("IsCaseToPrint", Value.IsCaseToPrint);
            Value.GeneralData = xmlNode.BoolAttributeValue("GeneralData", Value.GeneralData);
            Value.BehavioralLaw = xmlNode.BoolAttributeValue("BehavioralLaw", Value.BehavioralLaw);
            Value.PartialFactors = xmlNode.BoolAttributeValue("PartialFactors", Value.PartialFactors);
            Value.EnvelopesList = xmlNode.BoolAttributeValue("EnvelopesList", Value.EnvelopesList);
            Value.PhaseDesignGraph = xmlNode.BoolAttributeValue("PhaseDesignGraph", Value.PhaseDesignGraph);
            Value.PhaseDesignTable = xmlNode.BoolAttributeValue("PhaseDesignTable", Value.PhaseDesignTable);
            // The rectangular, circular and preliminary design groups are reached through Value,
            // so those sub-objects must already exist before reading.
            Value.RectangularPrintParameters.PhaseDesignSteelGraph = xmlNode.BoolAttributeValue("PhaseDesignSteelGraph", Value.RectangularPrintParameters.PhaseDesignSteelGraph);
            Value.RectangularPrintParameters.PhaseDesignSteelTable = xmlNode.BoolAttributeValue("PhaseDesignSteelTable", Value.RectangularPrintParameters.PhaseDesignSteelTable);
            Value.RectangularPrintParameters.CrossSectionDetails = xmlNode.BoolAttributeValue("CrossSectionDetails", Value.RectangularPrintParameters.CrossSectionDetails);
            Value.RectangularPrintParameters.Mod2Sections = xmlNode.BoolAttributeValue("Mod2Sections", Value.RectangularPrintParameters.Mod2Sections);
            Value.RectangularPrintParameters.SectionDrawings = xmlNode.BoolAttributeValue("SectionDrawings", Value.RectangularPrintParameters.SectionDrawings);
            Value.RectangularPrintParameters.Mod2Graphs = xmlNode.BoolAttributeValue("Mod2Graphs", Value.RectangularPrintParameters.Mod2Graphs);
            Value.RectangularPrintParameters.Mod2Elevation = xmlNode.BoolAttributeValue("Mod2Elevation", Value.RectangularPrintParameters.Mod2Elevation);
            Value.RectangularPrintParameters.CageUlsChecks = xmlNode.BoolAttributeValue("CageUlsChecks", Value.RectangularPrintParameters.CageUlsChecks);
            Value.RectangularPrintParameters.CageSlsChecks = xmlNode.BoolAttributeValue("CageSlsChecks", Value.RectangularPrintParameters.CageSlsChecks);

            // These are the circular cage options. They share the element with the rectangular
            // ones, distinguished only by name.
            Value.CircularPrintParameters.CageComposition = xmlNode.BoolAttributeValue("CageComposition", Value.CircularPrintParameters.CageComposition);
            Value.CircularPrintParameters.CircularElevation = xmlNode.BoolAttributeValue("CircularElevation", Value.CircularPrintParameters.CircularElevation);
            Value.CircularPrintParameters.AvailableSectionsGraphs = xmlNode.BoolAttributeValue("AvailableSectionsGraphs", Value.CircularPrintParameters.AvailableSectionsGraphs);
            Value.CircularPrintParameters.UlsResult = xmlNode.BoolAttributeValue("UlsResult", Value.CircularPrintParameters.UlsResult);
            Value.CircularPrintParameters.SlsResult = xmlNode.BoolAttributeValue("SlsResult", Value.CircularPrintParameters.SlsResult);
            Value.CircularPrintParameters.InteractionDiagrams = xmlNode.BoolAttributeValue("InteractionDiagrams", Value.CircularPrintParameters.InteractionDiagrams);

            // These are the circular preliminary design options, the last two attributes.
            Value.CircularPreliminaryDesignPrintParameters.PilePreliminaryDesign = xmlNode.BoolAttributeValue("PilePreliminaryDesign", Value.CircularPreliminaryDesignPrintParameters.PilePreliminaryDesign);
            Value.CircularPreliminaryDesignPrintParameters.InteractionDiagramGenerator = xmlNode.BoolAttributeValue("InteractionDiagramGenerator", Value.CircularPreliminaryDesignPrintParameters.InteractionDiagramGenerator);
        
        }

        public XmlSchema GetSchema() { return null; }

        /// <summary>
        /// Reading goes through ContinueDeserialization with an XElement instead.
        /// </summary>
        public void ReadXml(XmlReader reader) { throw new System.NotImplementedException(); }

        /// <summary>
        /// Writes every flag with bool.ToString, giving "True" or "False". Nothing is skipped, so a
        /// written element always carries all the attributes read above.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("IsCaseToPrint", Value.IsCaseToPrint.ToString());
            writer.WriteAttributeString("GeneralData", Value.GeneralData.ToString());
            writer.WriteAttributeString("BehavioralLaw", Value.BehavioralLaw.ToString());
            writer.WriteAttributeString("PartialFactors", Value.PartialFactors.ToString());
            writer.WriteAttributeString("EnvelopesList", Value.EnvelopesList.ToString());
            writer.WriteAttributeString("PhaseDesignGraph", Value.PhaseDesignGraph.ToString());
            writer.WriteAttributeString("PhaseDesignTable", Value.PhaseDesignTable.ToString());
            // From here on, the rectangular group's values are written under the same unprefixed
            // names that ContinueDeserialization reads.
            writer.WriteAttributeString("PhaseDesignSteelGraph", Value.RectangularPrintParameters.PhaseDesignSteelGraph.ToString());
            writer.WriteAttributeString("PhaseDesignSteelTable", Value.RectangularPrintParameters.PhaseDesignSteelTable.ToString());
            writer.WriteAttributeString("CrossSectionDetails", Value.RectangularPrintParameters.CrossSectionDetails.ToString());
            writer.WriteAttributeString("Mod2Sections", Value.RectangularPrintParameters.Mod2Sections.ToString());
            writer.WriteAttributeString("SectionDrawings", Value.RectangularPrintParameters.SectionDrawings.ToString());
            writer.WriteAttributeString("Mod2Graphs", Value.RectangularPrintParameters.Mod2Graphs.ToString());
            writer.WriteAttributeString("Mod2Elevation", Value.RectangularPrintParameters.Mod2Elevation.ToString());
            writer.WriteAttributeString("CageUlsChecks", Value.RectangularPrintParameters.CageUlsChecks.ToString());
            writer.WriteAttributeString("CageSlsChecks", Value.RectangularPrintParameters.CageSlsChecks.ToString());

            // The circular group follows the same pattern.
            writer.WriteAttributeString("CageComposition", Value.CircularPrintParameters.CageComposition.ToString());
            writer.WriteAttributeString("CircularElevation", Value.CircularPrintParameters.CircularElevation.ToString());
            writer.WriteAttributeString("AvailableSectionsGraphs", Value.CircularPrintParameters.AvailableSectionsGraphs.ToString());
            writer.WriteAttributeString("UlsResult", Value.CircularPrintParameters.UlsResult.ToString());
            writer.WriteAttributeString("SlsResult", Value.CircularPrintParameters.SlsResult.ToString());
            writer.WriteAttributeString("InteractionDiagrams", Value.CircularPrintParameters.InteractionDiagrams.ToString());

            // The preliminary design group closes the attribute list.
            writer.WriteAttributeString("PilePreliminaryDesign", Value.CircularPreliminaryDesignPrintParameters.PilePreliminaryDesign.ToString());
            writer.WriteAttributeString("InteractionDiagramGenerator", Value.CircularPreliminaryDesignPrintParameters.InteractionDiagramGenerator.ToString());
        }
    }
}
