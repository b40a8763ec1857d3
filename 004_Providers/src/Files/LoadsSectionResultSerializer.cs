/*
 * Serializes a load section result. The level, the ULS and SLS moments, axial and shear forces,
 * the steel positions and the equivalent diameters are written as attributes. The three steel
 * section sets are written as named child elements, each filled by that set's own serializer
 * proxy. ContinueDeserialization writes into the objects already attached to Value: Loads with its
 * Uls and Sls parts, SteelPositions, EquivalentDiametersSet and the three section sets. It creates
 * none of them, so Value must arrive fully built.
 */
using CommonServiceLocator;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Providers.Files
{
    public class LoadsSectionResultSerializer : ISerializerProxy<ILoadsSectionResults>, IXmlSerializable
    {
        public ILoadsSectionResults Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }
        public void WriteXml(XmlWriter writer)
        {
            // Moments are in meganewton-meters, forces in meganewtons and lengths in meters, all
            // using the invariant culture so decimals use a dot.
            writer.WriteAttributeString("Level", Value.Loads.Level.Meters.ToString(CultureInfo.InvariantCulture));
            // Positive and negative moments are kept as two attributes per limit state, and each
            // name ends in Uls or Sls.
            writer.WriteAttributeString("MPosUls", Value.Loads.Uls.MPos.MeganewtonMeters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MNegUls", Value.Loads.Uls.MNeg.MeganewtonMeters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("NUls", Value.Loads.Uls.N.Meganewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("VUls", Value.Loads.Uls.V.Meganewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MPosSls", Value.Loads.Sls.MPos.MeganewtonMeters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MNegSls", Value.Loads.Sls.MNeg.MeganewtonMeters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("NSls", Value.Loads.Sls.N.Meganewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("VSls", Value.Loads.Sls.V.Meganewtons.ToString(CultureInfo.InvariantCulture));
            // The attribute is spelled DBottom while the property is Dbottom, and
            // ContinueDeserialization uses the same attribute spelling.
            writer.WriteAttributeString("DBottom", Value.SteelPositions.Dbottom.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("DTop", Value.SteelPositions.Dtop.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Left", Value.EquivalentDiametersSet.Left.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Right", Value.EquivalentDiametersSet.Right.Meters.ToString(CultureInfo.InvariantCulture));
            // Every attribute is written before this first child element, as XmlWriter requires.
            // Each section set then writes its content inside its own named wrapper.
            writer.WriteStartElement("RequiredSteelSectionsSls");
            Value.RequiredSteelSectionsSls.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement("RequiredSteelSectionsUls");
            Value.RequiredSteelSectionsUls.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement("PracticalSteelSections");
            Value.PracticalSteelSections.GetSerializerProxy().WriteXml(writer);
            writer.WriteEndElement();
        }
        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }
        public void ContinueDeserialization(XElement fromItem)
        {
            // Attribute names here must match those in WriteXml, since each read looks its
            // attribute up by name and otherwise uses the current value passed as fallback.
            Value.Loads.Level = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("Level", Value.Loads.Level.Meters));
            Value.Loads.Uls.MPos = UnitsNet.Torque.FromMeganewtonMeters(fromItem.DoubleAttributeValue("MPosUls", Value.Loads.Uls.MPos.MeganewtonMeters));
            Value.Loads.Uls.MNeg = UnitsNet.Torque.FromMeganewtonMeters(fromItem.DoubleAttributeValue("MNegUls", Value.Loads.Uls.MNeg.MeganewtonMeters));
            Value.Loads.Uls.N = UnitsNet.Force.FromMeganewtons(fromItem.DoubleAttributeValue("NUls", Value.Loads.Uls.N.Meganewtons));
            Value.Loads.Uls.V = UnitsNet.Force.FromMeganewtons(fromItem.DoubleAttributeValue("VUls", Value.Loads.Uls.V.Meganewtons));
            Value.Loads.Sls.MPos = UnitsNet.Torque.FromMeganewtonMeters(fromItem.DoubleAttributeValue("MPosSls", Value.Loads.Sls.MPos.MeganewtonMeters));
            Value.Loads.Sls.MNeg = UnitsNet.Torque.FromMeganewtonMeters(fromItem.DoubleAttributeValue("MNegSls", Value.Loads.Sls.MNeg.MeganewtonMeters));
            Value.Loads.Sls.N = UnitsNet.Force.FromMeganewtons(fromItem.DoubleAttributeValue("NSls", Value.Loads.Sls.N.Meganewtons));
            Value.Loads.Sls.V = UnitsNet.Force.FromMeganewtons(fromItem.DoubleAttributeValue("VSls", Value.Loads.Sls.V.Meganewtons));
            // A missing section child leaves that set as it was. A present one is passed to the
            // set's own proxy, which reads the wrapper content written in WriteXml.
            XElement requiredSteelSectionsSlsElement = fromItem.XPathSelectElement("RequiredSteelSectionsSls");
            if (requiredSteelSectionsSlsElement!=null)
            {
                Value.RequiredSteelSectionsSls.GetSerializerProxy().ContinueDeserialization(requiredSteelSectionsSlsElement);
            }
            XElement requiredSteelSectionsUlsElement = fromItem.XPathSelectElement("RequiredSteelSectionsUls");
            if (requiredSteelSectionsUlsElement != null)
            {
                Value.RequiredSteelSectionsUls.GetSerializerProxy().ContinueDeserialization(requiredSteelSectionsUlsElement);
            }
            XElement practicalSteelSectionsElement = fromItem.XPathSelectElement("PracticalSteelSections");
            if (practicalSteelSectionsElement != null)
            {
                Value.PracticalSteelSections.GetSerializerProxy().ContinueDeserialization(practicalSteelSectionsElement);
            }
            // Steel positions and equivalent diameters are read after the section sets although
            // they are written before them. They are attributes of fromItem, so this order does
            // not change the outcome.
            Value.SteelPositions.Dbottom = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("DBottom", Value.SteelPositions.Dbottom.Meters));
            Value.SteelPositions.Dtop = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("DTop", Value.SteelPositions.Dtop.Meters));
            Value.EquivalentDiametersSet.Left = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("Left", Value.EquivalentDiametersSet.Left.Meters));
            Value.EquivalentDiametersSet.Right = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("Right", Value.EquivalentDiametersSet.Right.Meters));
        }
    }
}
