/*
 * Converts a ScientificReferential to and from a fixed XML tree. Root attributes carry the seal
 * metadata, followed by Cases with Case elements that each hold Phases and Envelopes; envelopes
 * hold their own Phases, phases hold Sections, and sections hold Values. Writing goes top-down
 * through paired Write helpers and formats every number with the invariant culture, so the text
 * does not depend on the machine's locale. Reading mirrors this over an XElement and treats a
 * missing container as empty. Value must be set before either direction is used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using ScageBusinessLibrary.Validation;

namespace Providers.Files.Validation
{
    /// <summary>
    /// Reads and writes <see cref="ScientificReferential"/> in a deterministic XML format
    /// (culture-invariant, attribute based).
    /// </summary>
    public class ScientificReferentialSerializer : ISerializerProxy<ScientificReferential>, IXmlSerializable
    {
        /// <summary>
        /// The object being written or filled in; reading overwrites its scalar properties and
        /// replaces the contents of its Cases list rather than creating a new instance.
        /// </summary>
        public ScientificReferential Value { get; set; }

        public XmlSchema GetSchema() => null;

        public void WriteXml(XmlWriter writer)
        {
            // Writes the XML declaration and the single root element itself, so the writer must
            // still be at the start of a document.
            writer.WriteStartDocument();
            writer.WriteStartElement("ScientificReferential");
            writer.WriteAttributeString("SchemaVersion", Value.SchemaVersion.ToString(CultureInfo.InvariantCulture));
            // Null strings are written as empty attributes, so null and empty cannot be told apart
            // after a round trip.
            writer.WriteAttributeString("SoftwareVersionAtSeal", Value.SoftwareVersionAtSeal ?? string.Empty);
            // The "o" format keeps the DateTime kind and full precision; ParseDate reads it back
            // with RoundtripKind.
            writer.WriteAttributeString("SealedDate", Value.SealedDate.ToString("o", CultureInfo.InvariantCulture));
            writer.WriteAttributeString("SealedBy", Value.SealedBy ?? string.Empty);
            writer.WriteAttributeString("ProjectHash", Value.ProjectHash ?? string.Empty);
            WriteCases(writer, Value.Cases);
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        public void ReadXml(XmlReader reader)
        {
            // Consumes the current node; any node that is not an element, such as text or a
            // comment, is read but ignored, which leaves Value unchanged.
            if (XNode.ReadFrom(reader) is XElement root)
                ContinueDeserialization(root);
        }

        /// <summary>
        /// Public entry point for a caller that already holds the root XElement, so it can skip
        /// ReadXml.
        /// </summary>
        public void ContinueDeserialization(XElement fromItem)
        {
            Value.SchemaVersion = fromItem.IntAttributeValue("SchemaVersion", 1);
            Value.SoftwareVersionAtSeal = fromItem.StringAttributeValue("SoftwareVersionAtSeal");
            Value.SealedDate = ParseDate(fromItem.StringAttributeValue("SealedDate"));
            Value.SealedBy = fromItem.StringAttributeValue("SealedBy");
            Value.ProjectHash = fromItem.StringAttributeValue("ProjectHash");

            // Clearing first means that deserializing into an object that already holds cases
            // replaces them instead of appending; without a Cases element the result has none.
            Value.Cases.Clear();
            // XPathSelectElement with a plain name returns the first direct child of that name, so
            // only the first Cases element is read.
            var casesNode = fromItem.XPathSelectElement("Cases");
            if (casesNode != null)
            {
                foreach (var caseElement in casesNode.Elements("Case"))
                {
                    Value.Cases.Add(ReadCase(caseElement));
                }
            }
        }

        /// <summary>
        /// Always writes the Cases container, even for an empty list, and reading treats an empty
        /// container the same as a missing one.
        /// </summary>
        private static void WriteCases(XmlWriter writer, List<ReferentialCase> cases)
        {
            writer.WriteStartElement("Cases");
            foreach (var caseData in cases)
            {
                writer.WriteStartElement("Case");
                writer.WriteAttributeString("Name", caseData.Name ?? string.Empty);
                // Case phases and envelope phases share WritePhases and ReadPhases with the same
                // container and item names.
                WritePhases(writer, "Phases", "Phase", caseData.Phases);
                WriteEnvelopes(writer, caseData.Envelopes);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Adds each Envelope from the first Envelopes child to the list already held by the new
        /// ReferentialCase instead of assigning a new list.
        /// </summary>
        private static ReferentialCase ReadCase(XElement element)
        {
            var result = new ReferentialCase
            {
                Name = element.StringAttributeValue("Name")
            };
            result.Phases = ReadPhases(element, "Phases", "Phase");
            var envelopesNode = element.XPathSelectElement("Envelopes");
            if (envelopesNode != null)
            {
                foreach (var env in envelopesNode.Elements("Envelope"))
                {
                    result.Envelopes.Add(ReadEnvelope(env));
                }
            }
            return result;
        }

        private static void WriteEnvelopes(XmlWriter writer, List<ReferentialEnvelope> envelopes)
        {
            writer.WriteStartElement("Envelopes");
            foreach (var env in envelopes)
            {
                writer.WriteStartElement("Envelope");
                // The index is stored explicitly, so reading restores it from the attribute rather
                // than from the envelope's position in the list.
                writer.WriteAttributeString("Index", env.Index.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Name", env.Name ?? string.Empty);
                WritePhases(writer, "Phases", "Phase", env.Phases);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private static ReferentialEnvelope ReadEnvelope(XElement element)
        {
            return new ReferentialEnvelope
            {
                Index = element.IntAttributeValue("Index"),
                Name = element.StringAttributeValue("Name"),
                Phases = ReadPhases(element, "Phases", "Phase")
            };
        }

        /// <summary>
        /// The container and item names are parameters, but every call shown passes "Phases" and
        /// "Phase".
        /// </summary>
        private static void WritePhases(XmlWriter writer, string containerName, string itemName, List<ReferentialPhase> phases)
        {
            writer.WriteStartElement(containerName);
            foreach (var phase in phases)
            {
                writer.WriteStartElement(itemName);
                writer.WriteAttributeString("Name", phase.Name ?? string.Empty);
                WriteSections(writer, phase.Sections);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// A missing container gives an empty list, never null, and only the first matching
        /// container is read.
        /// </summary>
        private static List<ReferentialPhase> ReadPhases(XElement parent, string containerName, string itemName)
        {
            var result = new List<ReferentialPhase>();
            var container = parent.XPathSelectElement(containerName);
            if (container != null)
            {
                foreach (var phaseElement in container.Elements(itemName))
                {
                    result.Add(new ReferentialPhase
                    {
                        Name = phaseElement.StringAttributeValue("Name"),
                        Sections = ReadSections(phaseElement)
                    });
                }
            }
            return result;
        }

        private static void WriteSections(XmlWriter writer, List<ReferentialSection> sections)
        {
            writer.WriteStartElement("Sections");
            foreach (var section in sections)
            {
                writer.WriteStartElement("Section");
                // The "R" format writes text that parses back to the same double, with a period as
                // the separator whatever the culture; 12.5 is written as "12.5".
                writer.WriteAttributeString("LevelMeters", section.LevelMeters.ToString("R", CultureInfo.InvariantCulture));
                WriteValues(writer, section.Values);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Only the first Sections child of a phase is read; Section elements anywhere else are
        /// ignored.
        /// </summary>
        private static List<ReferentialSection> ReadSections(XElement phaseElement)
        {
            var result = new List<ReferentialSection>();
            var container = phaseElement.XPathSelectElement("Sections");
            if (container != null)
            {
                foreach (var sectionElement in container.Elements("Section"))
                {
                    result.Add(new ReferentialSection
                    {
                        LevelMeters = sectionElement.DoubleAttributeValue("LevelMeters"),
                        Values = ReadValues(sectionElement)
                    });
                }
            }
            return result;
        }

        private static void WriteValues(XmlWriter writer, Dictionary<string, ReferentialValue> values)
        {
            writer.WriteStartElement("Values");
            // Entries are written in the dictionary's enumeration order; keys are not sorted.
            foreach (var kvp in values)
            {
                writer.WriteStartElement("Value");
                writer.WriteAttributeString("Key", kvp.Key);
                writer.WriteAttributeString("Value", kvp.Value.Value.ToString("R", CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Unit", kvp.Value.Unit ?? string.Empty);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Elements with an empty or absent Key are skipped, and a repeated key overwrites the
        /// earlier entry, so the last one wins.
        /// </summary>
        private static Dictionary<string, ReferentialValue> ReadValues(XElement sectionElement)
        {
            var result = new Dictionary<string, ReferentialValue>();
            var container = sectionElement.XPathSelectElement("Values");
            if (container != null)
            {
                foreach (var valueElement in container.Elements("Value"))
                {
                    var key = valueElement.StringAttributeValue("Key");
                    if (string.IsNullOrEmpty(key)) continue;
                    result[key] = new ReferentialValue
                    {
                        Value = valueElement.DoubleAttributeValue("Value"),
                        Unit = valueElement.StringAttributeValue("Unit")
                    };
                }
            }
            return result;
        }

        /// <summary>
        /// An empty attribute or unparsable text gives default(DateTime) instead of throwing;
        /// RoundtripKind keeps the Utc, Local or Unspecified kind written by "o".
        /// </summary>
        private static DateTime ParseDate(string raw)
        {
            if (string.IsNullOrEmpty(raw)) return default;
            return DateTime.TryParse(raw, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var parsed)
                ? parsed
                : default;
        }
    }
}
