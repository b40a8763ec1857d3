/*
 * Writes the steel material data of Value as attributes, with stresses in megapascals. It reads
 * them back from a Steel child of the element given to ContinueDeserialization, so reading starts
 * at the parent of the element whose content WriteXml produced.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Globalization;
using System.Xml.Schema;
using System.Windows;
using ScageBusinessLibrary.Wall;

using UnitsNet;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Providers.Files
{
	///<inheritdoc/>
	public class SteelSerializer : ISerializerProxy<ISteel>, IXmlSerializable
	{
		///<inheritdoc/>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}
		///<inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			throw new NotSupportedException();
		}
		///<inheritdoc/>
		public void WriteXml(XmlWriter writer)
		{
			// Stresses go out as plain megapascal numbers, so 500 MPa is written as 500, and enums
			// are written as their member names.
			writer.WriteAttributeString("Fyk", Value.Fyk.Megapascals.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Es", Value.Es.Megapascals.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("EpsilonUdEpsilonUk", Value.EpsilonUdEpsilonUk.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Branch", Value.Branch.ToString());
			writer.WriteAttributeString("Class", Value.Class.ToString());
		}
		///<inheritdoc/>
		public ISteel Value { get; set; }

		///<inheritdoc/>
		public void ContinueDeserialization(XElement fromItem)
		{
			XElement s = fromItem.XPathSelectElement("Steel");

			// With no Steel child nothing is read and Value keeps its current material data.
			if (s is null)
				return;

			// Read numbers are rebuilt into Pressure from megapascals, the same unit WriteXml
			// uses, so 500 comes back as 500 MPa.
			Value.Fyk = Pressure.FromMegapascals(s.DoubleAttributeValue("Fyk", Value.Fyk.Megapascals));
			Value.EpsilonUdEpsilonUk = s.DoubleAttributeValue("EpsilonUdEpsilonUk", Value.EpsilonUdEpsilonUk);
			Value.Es = Pressure.FromMegapascals(s.DoubleAttributeValue("Es", Value.Es.Megapascals));
			Value.Branch = s.EnumAttributeValue("Branch", Value.Branch);
			Value.Class = s.EnumAttributeValue("Class", Value.Class);
		}
	}
}
