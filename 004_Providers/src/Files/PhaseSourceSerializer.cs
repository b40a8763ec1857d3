/*
 * Saves and restores a phase source. This covers its import settings as invariant-culture
 * attributes, its two Foxta configurations as child elements written by their own proxies, and the
 * phases it refers to. Phases are stored only by Number and PhaseSourceId. On reading, those
 * references are matched against the already-loaded phases of Phasage. Phasage must be set, and
 * its phases deserialized, before ContinueDeserialization runs.
 */
using CommonServiceLocator;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    public class PhaseSourceSerializer : ISerializerProxy<IPhaseSource>, IXmlSerializable
    {
        public IPhaseSource Value { get; set; }

        public IPhasage Phasage { get; set; }

        public XmlSchema GetSchema() { return null; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("PhaseSourceType", Value.PhaseSourceType.ToString());
            writer.WriteAttributeString("KreaPhaseSourceFile", Value.KreaPhaseSourceFile.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("KreaWallChoice", Value.KreaWallChoice.ToString());
            writer.WriteAttributeString("PileSpacing", Value.PileSpacing.Meters.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("ExcelUlsPhaseSourceFile", Value.ExcelUlsPhaseSourceFile.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("ExcelSlsPhaseSourceFile", Value.ExcelSlsPhaseSourceFile.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // A missing reference level is written as the text "NaN". The read side turns that
            // back into null.
            writer.WriteAttributeString("ExcelRefLevel", (Value.ExcelRefLevel?.Meters ?? double.NaN).ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("LimitState", Value.LimitState.ToString());
            writer.WriteAttributeString("ImportEnvelopesFromKrea", Value.ImportEnvelopesFromKrea.ToString());

            // Both Foxta configurations are written through their proxies, so they must be
            // non-null. On reading they are filled in place, and a missing element keeps the
            // current configuration.
            writer.WriteStartElement("FoxtaUlsConfig");
            Value.FoxtaUlsConfig.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement("FoxtaSlsConfig");
            Value.FoxtaSlsConfig.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();

            // Only the identifying pair of each referenced phase is stored, not the phase itself.
            writer.WriteStartElement("Phases");
            foreach (var item in Value.PhasesRef)
            {
                writer.WriteStartElement("Phase");
                writer.WriteAttributeString("Number", item.Number.ToString());
                writer.WriteAttributeString("PhaseSourceId", item.PhaseSourceId);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader) { throw new System.NotSupportedException(); }

        public void ContinueDeserialization(XElement fromItem)
        {
            Value.PhaseSourceType = fromItem.EnumAttributeValue("PhaseSourceType", Value.PhaseSourceType);
            Value.KreaPhaseSourceFile = fromItem.StringAttributeValue("KreaPhaseSourceFile", Value.KreaPhaseSourceFile);
            Value.KreaWallChoice = fromItem.EnumAttributeValue("KreaWallChoice", Value.KreaWallChoice);
            Value.PileSpacing = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("PileSpacing", Value.PileSpacing.Meters));
            Value.ExcelUlsPhaseSourceFile = fromItem.StringAttributeValue("ExcelUlsPhaseSourceFile", Value.ExcelUlsPhaseSourceFile);
            Value.ExcelSlsPhaseSourceFile = fromItem.StringAttributeValue("ExcelSlsPhaseSourceFile", Value.ExcelSlsPhaseSourceFile);
            // A reference level not set is saved as NaN (as the first files were), which UnitsNet takes as no quantity.
            var excelRefLevel = fromItem.DoubleAttributeValue("ExcelRefLevel", Value.ExcelRefLevel?.Meters ?? double.NaN);
            Value.ExcelRefLevel = double.IsNaN(excelRefLevel) ? null : UnitsNet.Length.FromMeters(excelRefLevel);
            // A missing LimitState resets to Sls_Uls and a missing ImportEnvelopesFromKrea resets
            // to false; neither keeps the current value.
            Value.LimitState = fromItem.EnumAttributeValue("LimitState", EnumLimitState.Sls_Uls);
            Value.ImportEnvelopesFromKrea = fromItem.BoolAttributeValue("ImportEnvelopesFromKrea", false);
            var ulsConfig = fromItem.XPathSelectElement("FoxtaUlsConfig");
            if (ulsConfig != null)
            {
                Value.FoxtaUlsConfig.GetSerializerProxy().ContinueDeserialization(ulsConfig);

            }
            var slsConfig = fromItem.XPathSelectElement("FoxtaSlsConfig");
            if (slsConfig != null)
            {
                Value.FoxtaSlsConfig.GetSerializerProxy().ContinueDeserialization(slsConfig);
            }

            var phases = fromItem.XPathSelectElement("Phases");
            if (phases != null)
            {
                // PhasesRef is cleared only when a Phases element exists. The else branch appends
                // every phase of Phasage to whatever PhasesRef already holds.
                Value.PhasesRef.Clear();
                foreach (var item in phases.Elements("Phase"))
                {
                    var phaseNumber = item.IntAttributeValue("Number", 0);
                    var phaseSourceId = item.StringAttributeValue("PhaseSourceId", "");
                    // Only numbers below Count + 1 are looked up. With 3 phases, Number 4 is
                    // skipped and Number 3 is kept. A kept entry with no phase matching both
                    // Number and PhaseSourceId makes First throw.
                    if (phaseNumber < Phasage.Phases.Count + 1)
                    {
                        Value.PhasesRef.Add(Phasage.Phases.First(x => x.Number == phaseNumber && x.PhaseSourceId == phaseSourceId));
                    }
                }
            }
            else
            {
                foreach (var item in Phasage.Phases)
                {
                    Value.PhasesRef.Add(item);
                }
            }
        }
    }
}
