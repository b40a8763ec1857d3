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
			// Reading goes through ContinueDeserialization instead of the XmlReader path.
			throw new NotSupportedException();
		}
		///<inheritdoc/>
		public void WriteXml(XmlWriter writer)
		{
			// All four dimensions are stored in metres with invariant culture, for example 0.3 for
			// a 30 cm web.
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
			// The TSectionGeometry element is located below the element passed in; without it the
			// geometry is left unchanged.
			XElement g = fromItem.XPathSelectElement("TSectionGeometry");

			if (g is null)
				return;

			((ITSectionGeometry)Value).Bw = Length.FromMeters((double)g.DoubleAttributeValue("Bw", ((ITSectionGeometry)Value).Bw.Meters));
			((ITSectionGeometry)Value).Bt = Length.FromMeters((double)g.DoubleAttributeValue("Bt", ((ITSectionGeometry)Value).Bt.Meters));
			((ITSectionGeometry)Value).H = Length.FromMeters((double)g.DoubleAttributeValue("H", ((ITSectionGeometry)Value).H.Meters));
			((ITSectionGeometry)Value).Ht = Length.FromMeters((double)g.DoubleAttributeValue("Ht", ((ITSectionGeometry)Value).Ht.Meters));
		}
	}
}
