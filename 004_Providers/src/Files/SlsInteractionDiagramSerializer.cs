/*
 * Writes the four interaction diagrams held in Value as four named child elements, each filled by
 * that diagram's own serializer proxy, and reads them back into the same diagram objects. Reading
 * starts one level higher than writing: ContinueDeserialization expects the parent element and
 * first looks for an SlsInteractionDiagram child, where the four diagram elements are then found.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.XPath;

using ScageBusinessLibrary.Phasage;

using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Circular;
using System.Xml.Linq;

namespace Providers.Files
{
	///<inheritdoc/>
	internal class SlsInteractionDiagramSerializer: ISerializerProxy<IInteractionDiagramSls>, IXmlSerializable
	{
		///<inheritdoc/>
		public IInteractionDiagramSls Value { get; set; }

		///<inheritdoc/>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		///<inheritdoc/>
		public void WriteXml(XmlWriter writer)
		{
			// Every diagram is written with no null check, so all four must be set on Value.
			writer.WriteStartElement("SlsPositiveInteractionDiagram");
			this.Value.SlsPositiveInteractionDiagram.GetSerializerProxy().WriteXml(writer);
			writer.WriteEndElement();

			writer.WriteStartElement("SlsNegativeInteractionDiagram");
			this.Value.SlsNegativeInteractionDiagram.GetSerializerProxy().WriteXml(writer);
			writer.WriteEndElement();

			writer.WriteStartElement("SlsPositiveInteractionDiagramOnlyConcrete");
			this.Value.SlsPositiveInteractionDiagramOnlyConcrete.GetSerializerProxy().WriteXml(writer);
			writer.WriteEndElement();

			writer.WriteStartElement("SlsNegativeInteractionDiagramOnlyConcrete");
			this.Value.SlsNegativeInteractionDiagramOnlyConcrete.GetSerializerProxy().WriteXml(writer);
			writer.WriteEndElement();
		}

		///<inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			throw new NotSupportedException();
		}

		///<inheritdoc/>
		public void ContinueDeserialization(System.Xml.Linq.XElement fromItem)
		{
			XElement sls = fromItem.XPathSelectElement("SlsInteractionDiagram");

			// Without an SlsInteractionDiagram child, nothing is read and every diagram keeps its
			// current data.
			if (sls is null)
				return;

			// Each diagram element is found by the name WriteXml gave it and passed to the
			// matching diagram's proxy, which reads into the existing diagram object.
			var Spid = sls.XPathSelectElement("SlsPositiveInteractionDiagram");
			Value.SlsPositiveInteractionDiagram.GetSerializerProxy().ContinueDeserialization(Spid);

			var Snid = sls.XPathSelectElement("SlsNegativeInteractionDiagram");
			Value.SlsNegativeInteractionDiagram.GetSerializerProxy().ContinueDeserialization(Snid);

			var SpidOc = sls.XPathSelectElement("SlsPositiveInteractionDiagramOnlyConcrete");
			Value.SlsPositiveInteractionDiagramOnlyConcrete.GetSerializerProxy().ContinueDeserialization(SpidOc);

			var SnidOc = sls.XPathSelectElement("SlsNegativeInteractionDiagramOnlyConcrete");
			Value.SlsNegativeInteractionDiagramOnlyConcrete.GetSerializerProxy().ContinueDeserialization(SnidOc);
		}
	}
}
