/*
 * Writes the phase source configuration held in Value to XML and reads it back into the same
 * object. Scalar settings, PartialFactor among them, go on the caller's element as attributes.
 * Every variant that is set becomes a named child element written by the variant's own proxy.
 * ContinueDeserialization reads from that same element, not from a child of it, and fills the
 * objects Value already holds. Value, and any variant whose element is present, must therefore
 * exist beforehand.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Globalization;
using System.Xml.Schema;
using System.Windows;
using ScageBusinessLibrary.Phasage;
using System.Xml.Linq;
using System.Xml.XPath;

using Providers.Files;

using UnitsNet;

namespace Providers.Files
{
	///<inheritdoc/>
	public class UlsFoxtaPhaseSourceConfigSerializer: ISerializerProxy<IUlsFoxtaPhaseSourceConfig>, IXmlSerializable
	{
		///<inheritdoc/>
		public IUlsFoxtaPhaseSourceConfig Value { get; set; }

		///<inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		///<inheritdoc/>
		public void WriteXml(XmlWriter writer)
		{
			// PartialFactor is written as a double with invariant culture, so 1.5 stays 1.5 rather
			// than 1,5 on a machine using a comma decimal separator.
			writer.WriteAttributeString("PartialFactor", this.Value.PartialFactor.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("PhaseSourceFile", this.Value.PhaseSourceFile.ToString(CultureInfo.InvariantCulture));
			// The model type enum is written by name and read back by EnumAttributeValue.
			writer.WriteAttributeString("FoxtaPhaseSourceModelType", this.Value.FoxtaPhaseSourceModelType.ToString());
			writer.WriteAttributeString("SelectedDirectionXPiecoefLoadCase", this.Value.SelectedDirectionXPiecoefLoadCase.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("SelectedDirectionYPiecoefLoadCase", this.Value.SelectedDirectionYPiecoefLoadCase.ToString(CultureInfo.InvariantCulture));

			// Null variants produce no element, so between none and four child elements follow the
			// attributes.
			if (this.Value.GroupieVariant != null)
			{
				writer.WriteStartElement("GroupieVariant");
				Value.GroupieVariant?.GetSerializerProxy().WriteXml(writer);
				writer.WriteEndElement();
			}

			if (this.Value.DirectionXPiecoefVariant != null)
			{
				writer.WriteStartElement("DirectionXPiecoefVariant");
				Value.DirectionXPiecoefVariant?.GetSerializerProxy().WriteXml(writer);
				writer.WriteEndElement();
			}

			if (this.Value.DirectionYPiecoefVariant != null)
			{
				writer.WriteStartElement("DirectionYPiecoefVariant");
				Value.DirectionYPiecoefVariant?.GetSerializerProxy().WriteXml(writer);
				writer.WriteEndElement();
			}

			if (this.Value.DirectionZTaspieVariant != null)
			{
				writer.WriteStartElement("DirectionZTaspieVariant");
				Value.DirectionZTaspieVariant?.GetSerializerProxy().WriteXml(writer);
				writer.WriteEndElement();
			}
		}

		///<inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			// Reading uses ContinueDeserialization on a parsed XElement.
			throw new NotSupportedException();
		}

		///<inheritdoc/>
		public void ContinueDeserialization(XElement fromItem)
		{
			// Each scalar is read with the property's current value passed along to the helper,
			// and the result is stored back.
			this.Value.PartialFactor = fromItem.DoubleAttributeValue("PartialFactor", this.Value.PartialFactor);
			this.Value.PhaseSourceFile = fromItem.StringAttributeValue("PhaseSourceFile", this.Value.PhaseSourceFile);
			this.Value.FoxtaPhaseSourceModelType = fromItem.EnumAttributeValue("FoxtaPhaseSourceModelType", this.Value.FoxtaPhaseSourceModelType);

			this.Value.SelectedDirectionXPiecoefLoadCase = fromItem.IntAttributeValue("SelectedDirectionXPiecoefLoadCase", this.Value.SelectedDirectionXPiecoefLoadCase);
			this.Value.SelectedDirectionYPiecoefLoadCase = fromItem.IntAttributeValue("SelectedDirectionYPiecoefLoadCase", this.Value.SelectedDirectionYPiecoefLoadCase);

			// A missing variant element is skipped and that variant keeps its data. A present one
			// is read into the existing variant; none is created.
			XElement groupieVariant = fromItem.XPathSelectElement("GroupieVariant");
			if (groupieVariant != null)
				this.Value.GroupieVariant.GetSerializerProxy().ContinueDeserialization(groupieVariant);

			XElement piecoefVariantDirectionXVariant = fromItem.XPathSelectElement("DirectionXPiecoefVariant");
			if (piecoefVariantDirectionXVariant != null)
				this.Value.DirectionXPiecoefVariant.GetSerializerProxy().ContinueDeserialization(piecoefVariantDirectionXVariant);

			XElement piecoefVariantDirectionYVariant = fromItem.XPathSelectElement("DirectionYPiecoefVariant");
			if (piecoefVariantDirectionYVariant != null)
				this.Value.DirectionYPiecoefVariant.GetSerializerProxy().ContinueDeserialization(piecoefVariantDirectionYVariant);

			XElement taspieVariantDirectionZVariant = fromItem.XPathSelectElement("DirectionZTaspieVariant");
			if (taspieVariantDirectionZVariant != null)
				this.Value.DirectionZTaspieVariant.GetSerializerProxy().ContinueDeserialization(taspieVariantDirectionZVariant);
		}
	}
}
