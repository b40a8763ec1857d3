using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using ScageBusinessLibrary.Results.Design.Sls.Crack.Interfaces;

namespace Providers.Files
{
    /// <summary>
    /// The crack side results of a circular SLS result: the crack opening Wk, written in meters as
    /// the "CrackOpening" attribute of the SlsCircularResults element. fromItem is the parent of
    /// that element, as for the SLS results; a missing attribute leaves Wk unchanged.
    /// </summary>
    public class SlsCrackSideResultsSerializer : ISerializerProxy<ISlsCrackSideResults>, IXmlSerializable
    {
        public ISlsCrackSideResults Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("CrackOpening", Value.Wk.Meters.ToString(CultureInfo.InvariantCulture));
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void ContinueDeserialization(XElement fromItem)
        {
            var fromData = fromItem.XPathSelectElement("SlsCircularResults");
            if (fromData?.Attribute("CrackOpening") == null)
            {
                return;
            }
            Value.Wk = UnitsNet.Length.FromMeters(fromData.DoubleAttributeValue("CrackOpening", Value.Wk.Meters));
        }
    }
}
