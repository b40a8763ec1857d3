/*
 * Saves the concrete design parameters as attributes on the caller's open element, followed by a
 * PartialFactors child with one element per factor set. It restores them into the existing Value
 * from the ConcreteDesignParameters child of the element passed in. Plain values are written in
 * invariant culture and read with the current value as the default argument. Each lockable stress
 * goes through WriteLockable and ReadLockable, which briefly unlock it so the value and the lock
 * flag are handled separately, and which leave the lock as they found or read it. The partial
 * factor dictionary is refilled in place by XmlHelpers.ReadPartialFactors.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using ScageBusinessLibrary.Wall;
using SydeNo.ModelUtils;

namespace Providers.Files
{
    /// <summary>
    /// Writes the design coefficients, the partial factors and every lockable stress (its user
    /// value in megapascals and whether it is locked on the calculated value). Reading starts from
    /// the ConcreteDesignParameters child of the given element.
    /// </summary>
    public class ConcreteDesignParametersSerializer : ISerializerProxy<IConcreteDesignParameters>, IXmlSerializable
    {
        public IConcreteDesignParameters Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void WriteXml(XmlWriter writer)
        {
            // Invariant culture keeps a dot as the decimal separator, so a K1 of 0.8 is written
            // "0.8" on every locale.
            writer.WriteAttributeString("K1", Value.K1.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("K2", Value.K2.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("K3", Value.K3.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Kf", Value.Kf.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("AlphaCc", Value.AlphaCc.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("AlphaCt", Value.AlphaCt.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("CotgTheta", Value.CotgTheta.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("CompressionLimited", Value.CompressionLimited.ToString(CultureInfo.InvariantCulture));
            // Cmax is stored in megapascals and rebuilt with Pressure.FromMegapascals on reading.
            writer.WriteAttributeString("Cmax", Value.Cmax.Megapascals.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("EnsureMeanStress", Value.EnsureMeanStress.ToString(CultureInfo.InvariantCulture));

            // Each call writes two attributes, the stress and its lock flag, for example Fck and
            // FckLocked.
            WriteLockable(writer, "Fck", Value.Fck);
            WriteLockable(writer, "Fctm", Value.Fctm);
            WriteLockable(writer, "Fctk005", Value.Fctk005);
            WriteLockable(writer, "FckStar", Value.FckStar);
            WriteLockable(writer, "SlsSigmaMeanAllowedFrequent", Value.SlsSigmaMeanAllowedFrequent);
            WriteLockable(writer, "SlsSigmaMaxAllowedFrequent", Value.SlsSigmaMaxAllowedFrequent);
            WriteLockable(writer, "SlsSigmaMaxAllowedQuasiPermanent", Value.SlsSigmaMaxAllowedQuasiPermanent);
            WriteLockable(writer, "UlsFcd", Value.UlsFcd);
            WriteLockable(writer, "UlsFctd", Value.UlsFctd);
            WriteLockable(writer, "UlsAccFcd", Value.UlsAccFcd);
            WriteLockable(writer, "UlsAccFctd", Value.UlsAccFctd);
            WriteLockable(writer, "UlsSeismicFcd", Value.UlsSeismicFcd);
            WriteLockable(writer, "UlsSeismicFctd", Value.UlsSeismicFctd);

            // All attributes must be written before this child, because an XmlWriter accepts no
            // attribute after element content.
            writer.WriteStartElement("PartialFactors");
            foreach (var item in Value.PartialFactors)
            {
                // Each entry becomes an element named after its key's text, so that text has to be
                // a valid XML name; the entry's three factors go on that element as attributes.
                writer.WriteStartElement(item.Key.ToString());
                writer.WriteAttributeString("GammaC", item.Value.GammaC.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("GammaS", item.Value.GammaS.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("AlphaE", item.Value.AlphaE.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private static void WriteLockable(XmlWriter writer, string name, LockableValue<Pressure> value)
        {
            // The user value is hidden while locked, so it is read with the lock off.
            var locked = value.IsLocked;
            value.IsLocked = false;
            writer.WriteAttributeString(name, value.Value.Megapascals.ToString(CultureInfo.InvariantCulture));
            // The lock is put back before the flag is written, so saving leaves the object as it
            // was.
            value.IsLocked = locked;
            writer.WriteAttributeString(name + "Locked", locked.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Mirrors WriteLockable: the flag is read first, the value is set with the lock off so the
        /// user value is the one replaced, and the flag is applied last. For example, Fck="30" with
        /// FckLocked="True" stores 30 MPa as the user value and then locks it. The default for the
        /// stress is taken after unlocking, so it is the user value too.
        /// </summary>
        private static void ReadLockable(XElement item, string name, LockableValue<Pressure> value)
        {
            var locked = item.BoolAttributeValue(name + "Locked", value.IsLocked);
            value.IsLocked = false;
            value.Value = Pressure.FromMegapascals(item.DoubleAttributeValue(name, value.Value.Megapascals));
            value.IsLocked = locked;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void ContinueDeserialization(XElement fromItem)
        {
            var item = fromItem.XPathSelectElement("ConcreteDesignParameters");
            if (item == null)
            {
                // Without that child every parameter keeps its current value.
                return;
            }

            Value.K1 = item.DoubleAttributeValue("K1", Value.K1);
            Value.K2 = item.DoubleAttributeValue("K2", Value.K2);
            Value.K3 = item.DoubleAttributeValue("K3", Value.K3);
            Value.Kf = item.DoubleAttributeValue("Kf", Value.Kf);
            Value.AlphaCc = item.DoubleAttributeValue("AlphaCc", Value.AlphaCc);
            Value.AlphaCt = item.DoubleAttributeValue("AlphaCt", Value.AlphaCt);
            Value.CotgTheta = item.DoubleAttributeValue("CotgTheta", Value.CotgTheta);
            Value.CompressionLimited = item.BoolAttributeValue("CompressionLimited", Value.CompressionLimited);
            Value.Cmax = Pressure.FromMegapascals(item.DoubleAttributeValue("Cmax", Value.Cmax.Megapascals));
            Value.EnsureMeanStress = item.BoolAttributeValue("EnsureMeanStress", Value.EnsureMeanStress);

            // These names must match those in WriteXml, because ReadLockable also builds the
            // Locked attribute name by adding the suffix.
            ReadLockable(item, "Fck", Value.Fck);
            ReadLockable(item, "Fctm", Value.Fctm);
            ReadLockable(item, "Fctk005", Value.Fctk005);
            ReadLockable(item, "FckStar", Value.FckStar);
            ReadLockable(item, "SlsSigmaMeanAllowedFrequent", Value.SlsSigmaMeanAllowedFrequent);
            ReadLockable(item, "SlsSigmaMaxAllowedFrequent", Value.SlsSigmaMaxAllowedFrequent);
            ReadLockable(item, "SlsSigmaMaxAllowedQuasiPermanent", Value.SlsSigmaMaxAllowedQuasiPermanent);
            ReadLockable(item, "UlsFcd", Value.UlsFcd);
            ReadLockable(item, "UlsFctd", Value.UlsFctd);
            ReadLockable(item, "UlsAccFcd", Value.UlsAccFcd);
            ReadLockable(item, "UlsAccFctd", Value.UlsAccFctd);
            ReadLockable(item, "UlsSeismicFcd", Value.UlsSeismicFcd);
            ReadLockable(item, "UlsSeismicFctd", Value.UlsSeismicFctd);

            var partialFactors = item.XPathSelectElement("PartialFactors");
            if (partialFactors != null)
            {
                // The existing dictionary is passed to the helper rather than replaced by a new
                // one.
                XmlHelpers.ReadPartialFactors(Value.PartialFactors, partialFactors);
            }
        }
    }
}
