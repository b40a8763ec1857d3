/*
 * Writes the circular results held in Value: bending values, torsor position and equivalent torsor
 * as attributes, then the shear results and the interaction diagram as child elements filled by
 * their own serializer proxies. Reading looks for an UlsCircularResults child of the given element
 * and restores the attributes from it. It then passes that same element on to the nested results'
 * proxies.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;

using ScageBusinessLibrary.Phasage;

using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Circular;
using System.Xml.Linq;
using UnitsNet;
using System.Runtime.CompilerServices;

namespace Providers.Files
{
	///<inheritdoc/>
	public class UlsCircularResultsSerializer : ISerializerProxy<ICircularResultsUls>, IXmlSerializable
	{
		///<inheritdoc/>
		public ICircularResultsUls Value { get;  set; }

		///<inheritdoc/>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		///<inheritdoc/>
		public void WriteXml(XmlWriter writer)
		{
			// Units are fixed per attribute: bending and torque in kilonewton meters, force in
			// kilonewtons, positions in meters, and MobilizationRateOfBendingStrength as a bare
			// number. All are written in invariant culture.
			writer.WriteAttributeString("AllowableBending", this.Value.AllowableBending.KilonewtonMeters.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("MobilizationRateOfBendingStrength", this.Value.MobilizationRateOfBendingStrength.ToString(CultureInfo.InvariantCulture));
			// Each pair is split into two attributes with suffixes 1 and 2 for Item1 and Item2.
			writer.WriteAttributeString("TorsorPosition1", this.Value.TorsorPosition.Item1.Meters.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("TorsorPosition2", this.Value.TorsorPosition.Item2.Meters.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("EquivalentTorsor1", this.Value.EquivalentTorsor.Item1.Kilonewtons.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("EquivalentTorsor2", this.Value.EquivalentTorsor.Item2.KilonewtonMeters.ToString(CultureInfo.InvariantCulture));

			// Child elements come after every attribute, as XmlWriter accepts no attribute once
			// element content has been written.
			writer.WriteStartElement("UlsShearResults");
			Value.UlsShearResults.GetSerializerProxy().WriteXml(writer);
			writer.WriteEndElement();

			writer.WriteStartElement("UlsInteractionDiagram");
			Value.UlsInteractionDiagram.GetSerializerProxy().WriteXml(writer);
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
			XElement ulsCircularResults = fromItem.XPathSelectElement("UlsCircularResults");

			// Without an UlsCircularResults child nothing is read, including the nested results.
			if (ulsCircularResults is null)
				return;

			Value.AllowableBending = Torque.FromKilonewtonMeters(ulsCircularResults.DoubleAttributeValue("AllowableBending", this.Value.AllowableBending.KilonewtonMeters));
			Value.MobilizationRateOfBendingStrength = ulsCircularResults.DoubleAttributeValue("MobilizationRateOfBendingStrength", this.Value.MobilizationRateOfBendingStrength);
			// Tuples cannot be changed in place, so a new pair is built from both read lengths and
			// assigned.
			Value.TorsorPosition = new Tuple<Length, Length>(
				Length.FromMeters(ulsCircularResults.DoubleAttributeValue("TorsorPosition1", this.Value.TorsorPosition.Item1.Meters)),
				Length.FromMeters(ulsCircularResults.DoubleAttributeValue("TorsorPosition2", this.Value.TorsorPosition.Item2.Meters)));
			// Item1 is read back in kilonewtons and Item2 in kilonewton meters, matching WriteXml;
			// 120 written for Item1 gives a 120 kN force.
			Value.EquivalentTorsor = new Tuple<Force, Torque>(
				Force.FromKilonewtons(ulsCircularResults.DoubleAttributeValue("EquivalentTorsor1", this.Value.EquivalentTorsor.Item1.Kilonewtons)),
				Torque.FromKilonewtonMeters(ulsCircularResults.DoubleAttributeValue("EquivalentTorsor2", this.Value.EquivalentTorsor.Item2.KilonewtonMeters)));

			// The nested results get the UlsCircularResults element, where they were written, and
			// each one looks up its own child element by name from there.
			Value.UlsShearResults.GetSerializerProxy().ContinueDeserialization(ulsCircularResults);

			Value.UlsInteractionDiagram.GetSerializerProxy().ContinueDeserialization(ulsCircularResults);
		}
	}
}
