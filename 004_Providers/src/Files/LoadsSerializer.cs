/*
 * Saves and restores one torsor as eight numeric attributes, with moments in kilonewton-meters and
 * forces in kilonewtons. WriteXml adds attributes only and opens no element. The caller must
 * therefore have started the Uls or Sls element and must not yet have written child content into
 * it. ContinueDeserialization updates the existing torsor in place, reading each component on its
 * own with its current value as the default argument.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using ScageBusinessLibrary.Loads;

namespace Providers.Files
{
    /// <summary>
    /// Writes a torsor as attributes of the caller's element: moments in kN·m, forces in kN.
    /// </summary>
    public class LoadsSerializer : ISerializerProxy<ITorsor>, IXmlSerializable
    {
        public ITorsor Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void WriteXml(XmlWriter writer)
        {
            // Example: a moment of 120.5 kN·m becomes the text 120.5 under the invariant culture,
            // and Torque.FromKilonewtonMeters(120.5) rebuilds it; changing a unit here without
            // changing the matching read would rescale old files.
            writer.WriteAttributeString("MPos", Value.MPos.KilonewtonMeters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MNeg", Value.MNeg.KilonewtonMeters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("V", Value.V.Kilonewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("VPos", Value.VPos.Kilonewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("VNeg", Value.VNeg.Kilonewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("N", Value.N.Kilonewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("NPos", Value.NPos.Kilonewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("NNeg", Value.NNeg.Kilonewtons.ToString(CultureInfo.InvariantCulture));
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// fromItem is the torsor's own element.
        /// </summary>
        public void ContinueDeserialization(XElement fromItem)
        {
            Value.MPos = Torque.FromKilonewtonMeters(fromItem.DoubleAttributeValue("MPos", Value.MPos.KilonewtonMeters));
            Value.MNeg = Torque.FromKilonewtonMeters(fromItem.DoubleAttributeValue("MNeg", Value.MNeg.KilonewtonMeters));
            // V, N and their Pos and Neg variants are stored as separate attributes; nothing here
            // derives one from the others.
            Value.V = Force.FromKilonewtons(fromItem.DoubleAttributeValue("V", Value.V.Kilonewtons));
            Value.VPos = Force.FromKilonewtons(fromItem.DoubleAttributeValue("VPos", Value.VPos.Kilonewtons));
            Value.VNeg = Force.FromKilonewtons(fromItem.DoubleAttributeValue("VNeg", Value.VNeg.Kilonewtons));
            Value.N = Force.FromKilonewtons(fromItem.DoubleAttributeValue("N", Value.N.Kilonewtons));
            Value.NPos = Force.FromKilonewtons(fromItem.DoubleAttributeValue("NPos", Value.NPos.Kilonewtons));
            Value.NNeg = Force.FromKilonewtons(fromItem.DoubleAttributeValue("NNeg", Value.NNeg.Kilonewtons));
        }
    }
}
