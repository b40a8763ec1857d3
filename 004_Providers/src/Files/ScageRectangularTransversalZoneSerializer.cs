/*
 * Writes a rectangular transversal zone to XML and fills one back in from an XElement. WriteXml
 * puts Ztop and Spacing, in metres, as attributes on the caller's current element. It then writes
 * four wrapper elements, one per item list, each holding one child per item with its bar type and
 * folding names. ContinueDeserialization reads the same layout back, turning names into bar type
 * and folding objects through providers fetched from the service locator. It builds each item
 * against the zone's parent cage. The zone is taken from Value, which has to be set first, as
 * GetSerializerProxy does.
 */
namespace Providers.Files
{
    using CommonServiceLocator;
    using global::Providers.Module2;
    using ScageBusinessLibrary.RectangularCage;
    using ScageBusinessLibrary.Shared;
    using System;
    using System.Globalization;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.Xml.XPath;

    public class ScageRectangularTransversalZoneSerializer : ISerializerProxy<IRectangularTransversalZone>, IXmlSerializable
    {
        #region Propriétés

        /// <summary>
        /// Zone being written or filled; both WriteXml and ContinueDeserialization dereference it
        /// with no null check, so it must be assigned before either is called.
        /// </summary>
        public IRectangularTransversalZone Value
        {
            get;
            set;
        }

        #endregion Propriétés

        #region Methodes

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Reading from an XmlReader is not supported; this type is filled through
            // ContinueDeserialization from an already loaded XElement.
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Invariant culture keeps the decimal separator a dot whatever the machine locale, so
            // a Ztop of 0.25 m is written "0.25" and parses back to the same value.
            writer.WriteAttributeString("Ztop", Value.Ztop.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Spacing", Value.Spacing.Meters.ToString(CultureInfo.InvariantCulture));

            // Overlapping hoops carry only bar type and folding; unlike hoops, stirrups and cross
            // ties they have no PositionCode attribute.
            writer.WriteStartElement("OverlappingHoopItems");
            foreach (var hoop in Value.OverlappingHoopItems)
            {
                writer.WriteStartElement("OverlappingHoop");
                writer.WriteAttributeString("BarType", hoop.BarType.Name);
                writer.WriteAttributeString("Folding", hoop.Folding.Name);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("HoopItems");
            foreach (var hoop in Value.HoopItems)
            {
                writer.WriteStartElement("Hoop");
                writer.WriteAttributeString("BarType", hoop.BarType.Name);
                writer.WriteAttributeString("Folding", hoop.Folding.Name);
                writer.WriteAttributeString("PositionCode", hoop.PositionCode);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("StirrupItems");
            foreach (var stirrup in Value.StirrupItems)
            {
                writer.WriteStartElement("Stirrup");
                writer.WriteAttributeString("BarType", stirrup.BarType.Name);
                // Stirrup is the only item whose Folding may be null, and then the attribute is
                // left out; on reload a missing Folding gives a null folding again.
                if (stirrup.Folding != null)
                {
                    writer.WriteAttributeString("Folding", stirrup.Folding.Name);
                }
                writer.WriteAttributeString("PositionCode", stirrup.PositionCode);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("CrossTieItems");
            foreach (var crosstie in Value.CrossTieItems)
            {
                writer.WriteStartElement("CrossTie");
                writer.WriteAttributeString("BarType", crosstie.BarType.Name);
                writer.WriteAttributeString("Folding", crosstie.Folding.Name);
                writer.WriteAttributeString("PositionCode", crosstie.PositionCode);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Read items are appended to the zone's existing collections, which are not cleared first,
        /// so items already in the zone stay ahead of the loaded ones; a missing wrapper element
        /// just adds nothing for that kind.
        /// </summary>
        public void ContinueDeserialization(XElement fromItem)
        {
            // A missing Ztop or Spacing attribute keeps the zone's current length, passed in as
            // the fallback through its Meters value.
            Value.Ztop = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("Ztop", Value.Ztop.Meters));
            Value.Spacing = UnitsNet.Length.FromMeters(fromItem.DoubleAttributeValue("Spacing", Value.Spacing.Meters));
            var container = fromItem.XPathSelectElement("OverlappingHoopItems");
            if (container != null)
            {
                foreach (var item in container.Elements("OverlappingHoop"))
                {
                    // Missing Folding or BarType attributes fall back to the names "Folding_1" and
                    // "HA16", which are then looked up like any stored name; overlapping hoops and
                    // hoops both resolve folding through the hoop folding provider.
                    var hoop = new OverlappingHoop(
                        Value.ParentRectangularCage,
                        ServiceLocator.Current.GetInstance<IHoopFoldingProvider>().GetFoldingByName(item.StringAttributeValue("Folding", "Folding_1")),
                        ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName(item.StringAttributeValue("BarType", "HA16")));
                    Value.OverlappingHoopItems.Add(hoop);
                }
            }
            container = fromItem.XPathSelectElement("HoopItems");
            if (container != null)
            {
                foreach (var item in container.Elements("Hoop"))
                {
                    var hoop = new Hoop(
                        Value.ParentRectangularCage,
                       ServiceLocator.Current.GetInstance<IHoopFoldingProvider>().GetFoldingByName(item.StringAttributeValue("Folding", "Folding_1")),
                       ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName(item.StringAttributeValue("BarType", "HA16")))
                    {
                        // Hoops default their position code to "1;1", while stirrups and cross
                        // ties default to "1".
                        PositionCode = item.StringAttributeValue("PositionCode", "1;1")
                    };
                    Value.HoopItems.Add(hoop);
                }
            }
            container = fromItem.XPathSelectElement("StirrupItems");
            if (container != null)
            {
                foreach (var item in container.Elements("Stirrup"))
                {
                    // Stirrups use the stirrup folding provider, and the lookup only runs when a
                    // Folding attribute exists, so a stirrup written without one comes back with a
                    // null folding rather than a default.
                    var stirrup = new Stirrup(
                        Value.ParentRectangularCage,
                        item.Attribute("Folding") != null ? ServiceLocator.Current.GetInstance<IStirrupFoldingProvider>().GetFoldingByName(item.StringAttributeValue("Folding", "Folding_1")) : null,
                        ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName(item.StringAttributeValue("BarType", "HA16")))
                    {
                        PositionCode = item.StringAttributeValue("PositionCode", "1")
                    };
                    Value.StirrupItems.Add(stirrup);
                }
            }
            container = fromItem.XPathSelectElement("CrossTieItems");
            if (container != null)
            {
                foreach (var item in container.Elements("CrossTie"))
                {
                    // Cross ties resolve folding through their own cross-tie folding provider,
                    // with the same name fallbacks as the other items.
                    var crossTie = new CrossTie(
                        Value.ParentRectangularCage,
                        ServiceLocator.Current.GetInstance<ICrossTieFoldingProvider>().GetFoldingByName(item.StringAttributeValue("Folding", "Folding_1")),
                        ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName(item.StringAttributeValue("BarType", "HA16")))
                    {
                        PositionCode = item.StringAttributeValue("PositionCode", "1")
                    };
                    Value.CrossTieItems.Add(crossTie);
                }
            }
        }

        #endregion Methodes
    }
}
