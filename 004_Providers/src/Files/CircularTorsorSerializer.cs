/*
 * Saves a circular torsor as thirteen attributes on the element the caller has opened and restores
 * them into the existing Value. Each quantity becomes a plain number in a fixed unit, forces in
 * kilonewtons and moments in kilonewton meters, and is rebuilt in that same unit on reading, so
 * the file does not depend on the unit the value was created in. Reading uses the attributes of
 * the element passed in, not a child.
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
    /// Writes a circular torsor as attributes of the caller's element: moments in kN·m, forces in
    /// kN. Mres and the Mx/My combination are derived and not written.
    /// </summary>
    public class CircularTorsorSerializer : ISerializerProxy<ICircularTorsor>, IXmlSerializable
    {
        public ICircularTorsor Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void WriteXml(XmlWriter writer)
        {
            // A force of 1500 N is written as "1.5", and invariant culture keeps the decimal
            // separator a dot.
            writer.WriteAttributeString("N", Value.N.Kilonewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("NPos", Value.NPos.Kilonewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("NNeg", Value.NNeg.Kilonewtons.ToString(CultureInfo.InvariantCulture));
            // Only the Pos and Neg moment bounds are written, unlike N, Vx and Vy, which also keep
            // their plain value.
            writer.WriteAttributeString("MxPos", Value.MxPos.KilonewtonMeters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MxNeg", Value.MxNeg.KilonewtonMeters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MyPos", Value.MyPos.KilonewtonMeters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MyNeg", Value.MyNeg.KilonewtonMeters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Vx", Value.Vx.Kilonewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("VxPos", Value.VxPos.Kilonewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("VxNeg", Value.VxNeg.Kilonewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Vy", Value.Vy.Kilonewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("VyPos", Value.VyPos.Kilonewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("VyNeg", Value.VyNeg.Kilonewtons.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Loading goes through ContinueDeserialization, so XmlSerializer cannot read this type
        /// directly.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// fromItem is the torsor's own element.
        /// </summary>
        public void ContinueDeserialization(XElement fromItem)
        {
            // Each attribute is looked up by name, so attribute order does not matter. The current
            // value in the same unit is the default, and for example NPos="250" becomes a 250 kN
            // force.
            Value.N = Force.FromKilonewtons(fromItem.DoubleAttributeValue("N", Value.N.Kilonewtons));
            Value.NPos = Force.FromKilonewtons(fromItem.DoubleAttributeValue("NPos", Value.NPos.Kilonewtons));
            Value.NNeg = Force.FromKilonewtons(fromItem.DoubleAttributeValue("NNeg", Value.NNeg.Kilonewtons));
            // Moments are rebuilt in kilonewton meters, the unit they were written in. Reading
            // "12" as newton meters instead would give a moment 1000 times smaller.
            Value.MxPos = Torque.FromKilonewtonMeters(fromItem.DoubleAttributeValue("MxPos", Value.MxPos.KilonewtonMeters));
            Value.MxNeg = Torque.FromKilonewtonMeters(fromItem.DoubleAttributeValue("MxNeg", Value.MxNeg.KilonewtonMeters));
            Value.MyPos = Torque.FromKilonewtonMeters(fromItem.DoubleAttributeValue("MyPos", Value.MyPos.KilonewtonMeters));
            Value.MyNeg = Torque.FromKilonewtonMeters(fromItem.DoubleAttributeValue("MyNeg", Value.MyNeg.KilonewtonMeters));
            Value.Vx = Force.FromKilonewtons(fromItem.DoubleAttributeValue("Vx", Value.Vx.Kilonewtons));
            Value.VxPos = Force.FromKilonewtons(fromItem.DoubleAttributeValue("VxPos", Value.VxPos.Kilonewtons));
            Value.VxNeg = Force.FromKilonewtons(fromItem.DoubleAttributeValue("VxNeg", Value.VxNeg.Kilonewtons));
            Value.Vy = Force.FromKilonewtons(fromItem.DoubleAttributeValue("Vy", Value.Vy.Kilonewtons));
            Value.VyPos = Force.FromKilonewtons(fromItem.DoubleAttributeValue("VyPos", Value.VyPos.Kilonewtons));
            Value.VyNeg = Force.FromKilonewtons(fromItem.DoubleAttributeValue("VyNeg", Value.VyNeg.Kilonewtons));
        }
    }
}
