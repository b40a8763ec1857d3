/*
 * Saves and restores one phase. The scalar settings go in attributes on the current element,
 * followed by child lists for the linear and circular loads sections and, when they exist, the
 * linear and circular results. Each nested item writes itself through its own serializer proxy. On
 * reading, each item is fetched from the service locator, filled from its node by its proxy's
 * ContinueDeserialization, and appended to the phase. Reading works through
 * ContinueDeserialization on an already created Value, because ReadXml throws. Results are read
 * after the sections, and a results container is created only when its wrapper element is present.
 */
using CommonServiceLocator;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Circular;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    public class PhaseSerializer : ISerializerProxy<IPhase>, IXmlSerializable
    {
        public IPhase Value { get; set; }

        public XmlSchema GetSchema() { return null; }

        /// <summary>
        /// All ten attributes are written before the first WriteStartElement because XmlWriter
        /// accepts attributes only while the current start tag is still open. Moving an attribute
        /// below the LoadsSections block would make the writer throw.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("Name", Value.Name);
            writer.WriteAttributeString("CombinaisonNumber", Value.CombinaisonNumber.ToString());
            writer.WriteAttributeString("Number", Value.Number.ToString());
            writer.WriteAttributeString("PhaseSourceId", Value.PhaseSourceId);
            writer.WriteAttributeString("BendingMode", Value.BendingMode.ToString());
            writer.WriteAttributeString("LimitState", Value.LimitState.ToString());
            writer.WriteAttributeString("IsLimitStateLocked", Value.IsLimitStateLocked.ToString());
            writer.WriteAttributeString("IsUlsMiss", Value.IsUlsMiss.ToString());
            writer.WriteAttributeString("InitialUlsSituation", Value.InitialUlsSituation.ToString());
            writer.WriteAttributeString("FrontSide", Value.FrontSide.ToString());
            // The LoadsSections and CircularLoadsSections wrappers are always written, and they
            // stay empty when the phase has no sections. Both lists must be non-null, since they
            // are enumerated directly.
            writer.WriteStartElement("LoadsSections");

            foreach (var item in Value.LoadsSection)
            {
                writer.WriteStartElement("LoadsSection");
                item.GetSerializerProxy().WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();


            writer.WriteStartElement("CircularLoadsSections");
            foreach (var item in Value.CircularLoadsSection)
            {
                writer.WriteStartElement("CircularLoadsSection");
                item.GetSerializerProxy().WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // A results block is written only when its result object exists. A phase with no
            // PhaseResult therefore produces no LoadsSectionsResults element, and reading it back
            // leaves PhaseResult untouched. These element names must match the ones
            // ContinueDeserialization searches for.
            if (Value.PhaseResult != null)
            {
                writer.WriteStartElement("LoadsSectionsResults");
                foreach (var item in Value.PhaseResult.LoadResults)
                {
                    writer.WriteStartElement("LoadsSectionResult");
                    item.GetSerializerProxy().WriteXml(writer);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            if (Value.CircularPhaseResult != null)
            {
                writer.WriteStartElement("CircularLoadsSectionsResults");
                foreach (var item in Value.CircularPhaseResult.LoadResults)
                {
                    writer.WriteStartElement("CircularLoadsSectionResult");
                    item.GetSerializerProxy().WriteXml(writer);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        public void ReadXml(XmlReader reader) { throw new System.NotSupportedException(); }

        /// <summary>
        /// Most attributes fall back to the value Value already holds when they are missing.
        /// LimitState, IsLimitStateLocked, InitialUlsSituation and IsUlsMiss instead fall back to
        /// fixed defaults (Sls_Uls, false, Transient, false), whatever Value held before.
        /// </summary>
        public void ContinueDeserialization(XElement fromItem)
        {
            Value.Name = fromItem.StringAttributeValue("Name", Value.Name);
            Value.CombinaisonNumber = fromItem.IntAttributeValue("CombinaisonNumber", Value.CombinaisonNumber);
            Value.Number = fromItem.IntAttributeValue("Number", Value.Number);
            Value.PhaseSourceId = fromItem.StringAttributeValue("PhaseSourceId", Value.PhaseSourceId);
            Value.BendingMode = fromItem.EnumAttributeValue("BendingMode", Value.BendingMode);
            Value.LimitState = fromItem.EnumAttributeValue("LimitState", EnumLimitState.Sls_Uls);
            Value.IsLimitStateLocked = fromItem.BoolAttributeValue("IsLimitStateLocked", false);
            Value.InitialUlsSituation = fromItem.EnumAttributeValue("InitialUlsSituation", ScageBusinessLibrary.Wall.EnumUlsSituation.Transient);
            Value.IsUlsMiss = fromItem.BoolAttributeValue("IsUlsMiss", false);
            Value.FrontSide = fromItem.EnumAttributeValue("FrontSide", Value.FrontSide);
            // Sections are appended to the phase's existing lists without clearing them, so
            // reading into a phase that already holds sections adds to what is there.
            var loadsSections = fromItem
                .XPathSelectElement("LoadsSections");
            if (loadsSections != null)
            {
                foreach (var item in loadsSections.Elements("LoadsSection"))
                {
                    var loadSection = ServiceLocator.Current.GetInstance<ILoadsSection>();
                    loadSection.GetSerializerProxy().ContinueDeserialization(item);
                    Value.LoadsSection.Add(loadSection);
                }
            }

            var circularLoadsSections = fromItem.XPathSelectElement("CircularLoadsSections");
            if (circularLoadsSections != null)
            {
                foreach (var item in circularLoadsSections.Elements("CircularLoadsSection"))
                {
                    var loadSection = ServiceLocator.Current.GetInstance<ICircularLoadsSection>();
                    loadSection.GetSerializerProxy().ContinueDeserialization(item);
                    Value.CircularLoadsSection.Add(loadSection);
                }
            }


            var loadsSectionsResults = fromItem
                .XPathSelectElement("LoadsSectionsResults");
            if (loadsSectionsResults != null)
            {
                // PhaseResult is replaced by a fresh result built around this phase and then
                // filled. The circular result below is created with no reference to the phase.
                Value.PhaseResult = new ScageBusinessLibrary.Results.PhaseResult(Value);
                foreach (var node in loadsSectionsResults.Elements("LoadsSectionResult"))
                {
                    var loadResult = ServiceLocator.Current.GetInstance<ILoadsSectionResults>();
                    loadResult.GetSerializerProxy().ContinueDeserialization(node);
                    Value.PhaseResult.LoadResults.Add(loadResult);
                }
            }

            var circularLoadsSectionsResults = fromItem.XPathSelectElement("CircularLoadsSectionsResults");
            if (circularLoadsSectionsResults != null)
            {
                Value.CircularPhaseResult = new CircularPhaseResult();
                foreach (var node in circularLoadsSectionsResults.Elements("CircularLoadsSectionResult"))
                {
                    var loadResult = ServiceLocator.Current.GetInstance<ICircularLoadSectionResult>();
                    loadResult.GetSerializerProxy().ContinueDeserialization(node);
                    Value.CircularPhaseResult.LoadResults.Add(loadResult);
                }
            }
        }
    }
}
