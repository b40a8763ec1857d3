/*
 * Writes the four lengths Bw, Bt, H and Ht of Value as attributes in meters. It reads them back
 * from a TSectionGeometry child of the element passed to ContinueDeserialization, not from that
 * element itself.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using System.Xml.Schema;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using System.Xml.Linq;
using System.Xml.XPath;

using UnitsNet;

namespace Providers.Files
{
	///<inheritdoc/>
	internal class TSectionGeometrySerializer: ISerializerProxy<ITSectionGeometry>, IXmlSerializable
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
			// Lengths are written in meters with invariant culture, so 30 cm becomes 0.3.
			writer.WriteAttributeString("Bw", Value.Bw.Meters.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Bt", Value.Bt.Meters.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("H", Value.H.Meters.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Ht", Value.Ht.Meters.ToString(CultureInfo.InvariantCulture));
		}

		///<inheritdoc/>
		public ITSectionGeometry Value { get; set; }

		///<inheritdoc/>
		public void ContinueDeserialization(XElement fromItem)
		{
			XElement g = fromItem.XPathSelectElement("TSectionGeometry");

			// A missing TSectionGeometry child leaves all four lengths as they are.
			if (g is null)
				return;

			// Each stored number is read as meters, the same unit WriteXml used, so 0.3 comes back
			// as 30 cm.
			Value.Bw = Length.FromMeters(g.DoubleAttributeValue("Bw", Value.Bw.Meters));
			Value.Bt = Length.FromMeters(g.DoubleAttributeValue("Bt", Value.Bt.Meters));
			Value.H = Length.FromMeters(g.DoubleAttributeValue("H", Value.H.Meters));
			Value.Ht = Length.FromMeters(g.DoubleAttributeValue("Ht", Value.Ht.Meters));
		}
	}
}
