/*
 * Saves and restores the application options as a standalone XML document, with a single
 * ScageOptions element whose attributes carry each option. WriteXml emits the document start and
 * end itself, so it needs a writer that has written nothing yet and cannot be nested in another
 * document. ReadXml reads the element at the reader's position and hands it to
 * ContinueDeserialization, which updates the existing Value in place. The Version attribute is
 * written from the running application but never read back.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using ScageBusinessLibrary.Options;

namespace Providers.Files
{
    /// <summary>
    /// Writes the options as the attributes of a ScageOptions document, and reads the same
    /// document back. The layouts, which nothing sets, are not kept.
    /// </summary>
    public class OptionFileSerializer : ISerializerProxy<IOptionFile>, IXmlSerializable
    {
        public IOptionFile Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartDocument();
            writer.WriteStartElement("ScageOptions");
            writer.WriteAttributeString("Version", Reflexion.GetAppVersion());
            // Unset text options are written as empty attributes rather than omitted, so every
            // attribute is present in a saved file.
            writer.WriteAttributeString("CustomerImagePath", Value.CustomerImagePath ?? "");
            writer.WriteAttributeString("Language", Value.Language ?? "");
            writer.WriteAttributeString("SelectedKey", Value.SelectedKey ?? "");
            // Numbers and bools use the invariant culture and enums their member names, so a file
            // saved under one locale reads the same under another.
            writer.WriteAttributeString("NumberOfBarsPerGroup", Value.NumberOfBarsPerGroup.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("UnitSystem", Value.UnitSystem.ToString());
            writer.WriteAttributeString("CalculateAutomatically", Value.CalculateAutomatically.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("ChangeBendingMomentSignConvention", Value.ChangeBendingMomentSignConvention.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("DisableModule2", Value.DisableModule2.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("FillAutomaticallyLongitudinalBarDimensions", Value.FillAutomaticallyLongitudinalBarDimensions.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("DiameterUsedForSteelBarRepresentation", Value.DiameterUsedForSteelBarRepresentation.ToString());
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        public void ReadXml(XmlReader reader)
        {
            // The reader must be positioned on the ScageOptions element; a node of another kind,
            // such as a comment, gives no XElement and leaves the options unchanged.
            var item = XNode.ReadFrom(reader) as XElement;
            if (item == null)
            {
                return;
            }
            ContinueDeserialization(item);
        }

        /// <summary>
        /// fromItem is the ScageOptions element.
        /// </summary>
        public void ContinueDeserialization(XElement fromItem)
        {
            // Each option is read with its current value as the default argument.
            Value.CustomerImagePath = fromItem.StringAttributeValue("CustomerImagePath", Value.CustomerImagePath);
            Value.Language = fromItem.StringAttributeValue("Language", Value.Language);
            Value.SelectedKey = fromItem.StringAttributeValue("SelectedKey", Value.SelectedKey);
            Value.NumberOfBarsPerGroup = fromItem.IntAttributeValue("NumberOfBarsPerGroup", Value.NumberOfBarsPerGroup);
            // UnitSystem and DiameterUsedForSteelBarRepresentation come back from the member names
            // that ToString wrote.
            Value.UnitSystem = fromItem.EnumAttributeValue("UnitSystem", Value.UnitSystem);
            Value.CalculateAutomatically = fromItem.BoolAttributeValue("CalculateAutomatically", Value.CalculateAutomatically);
            Value.ChangeBendingMomentSignConvention = fromItem.BoolAttributeValue("ChangeBendingMomentSignConvention", Value.ChangeBendingMomentSignConvention);
            Value.DisableModule2 = fromItem.BoolAttributeValue("DisableModule2", Value.DisableModule2);
            Value.FillAutomaticallyLongitudinalBarDimensions = fromItem.BoolAttributeValue("FillAutomaticallyLongitudinalBarDimensions", Value.FillAutomaticallyLongitudinalBarDimensions);
            Value.DiameterUsedForSteelBarRepresentation = fromItem.EnumAttributeValue("DiameterUsedForSteelBarRepresentation", Value.DiameterUsedForSteelBarRepresentation);
        }
    }
}
