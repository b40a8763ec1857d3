/*
 * Stores the AsRight, AsLeft and AsTrans section areas of Value as plain numbers in square meters
 * on the current element. It reads them back from attributes of the element it is given directly,
 * not from a child.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Globalization;
using System.Xml.Schema;
using System.Windows;
using ScageBusinessLibrary.Results;

using UnitsNet;
using System.Xml.Linq;

namespace Providers.Files
{
	///<inheritdoc/>
	public class SteelSectionsSetSerializer : ISerializerProxy<ISteelSectionsSet>, IXmlSerializable
	{
		///<inheritdoc/>
		public ISteelSectionsSet Value { get; set; }

		///<inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		///<inheritdoc/>
		public void WriteXml(XmlWriter writer)
		{
			// Areas go out in square meters with invariant culture, so 5 cm² is written as 0.0005
			// on any machine.
			writer.WriteAttributeString("AsRight", this.Value.AsRight.Section.SquareMeters.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("AsLeft", this.Value.AsLeft.Section.SquareMeters.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("AsTrans", this.Value.AsTrans.Section.SquareMeters.ToString(CultureInfo.InvariantCulture));
		}

		///<inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			throw new NotSupportedException();
		}

		///<inheritdoc/>
		public void ContinueDeserialization(XElement fromItem)
		{
			// Each read number is turned back into an Area from square meters and replaces Section
			// on the existing AsRight, AsLeft or AsTrans object.
			this.Value.AsRight.Section = Area.FromSquareMeters(fromItem.DoubleAttributeValue("AsRight", this.Value.AsRight.Section.SquareMeters));
			this.Value.AsLeft.Section = Area.FromSquareMeters(fromItem.DoubleAttributeValue("AsLeft", this.Value.AsLeft.Section.SquareMeters));
			this.Value.AsTrans.Section = Area.FromSquareMeters(fromItem.DoubleAttributeValue("AsTrans", this.Value.AsTrans.Section.SquareMeters));
		}
	}
}
