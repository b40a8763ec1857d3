/*
 * Saves and restores a wall's material definition: its standard annex, concrete, concrete design
 * parameters, steel and a table of partial factors per design situation. Writing emits the annex
 * as an attribute and delegates each sub-object to its serializer proxy inside its own element.
 * Reading locates the WallMaterial child, hands that element to each sub-proxy, and then loads the
 * partial factors through XmlHelpers.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using static System.FormattableString;

namespace Providers.Files
{
   public class WallMaterialSerializer : ISerializerProxy<IWallMaterial>, IXmlSerializable
   {
      public IWallMaterial Value { get; set; }

      public XmlSchema GetSchema()
      {
         return (null);
      }

      public void WriteXml(XmlWriter writer)
      {
         // The enum member name is written, which EnumAttributeValue parses back on read.
         writer.WriteAttributeString("StandardAnnex", Value.StandardAnnex.ToString());

         writer.WriteStartElement("ReinforcedConcrete");
         Value.Concrete.GetSerializerProxy<IConcrete>().WriteXml(writer);
         writer.WriteEndElement();

         writer.WriteStartElement("ConcreteDesignParameters");
         Value.ConcreteDesignParameters.GetSerializerProxy<IConcreteDesignParameters>().WriteXml(writer);
         writer.WriteEndElement();

         writer.WriteStartElement("Steel");
         Value.Steel.GetSerializerProxy<ISteel>().WriteXml(writer);
         writer.WriteEndElement();

         writer.WriteStartElement("PartialFactors");
         // Each factor set is written as an element named after its situation key. The reader
         // looks elements up by the same names, but only for the five situations listed in
         // XmlHelpers.ReadPartialFactors.
         foreach (var item in Value.PartialFactors)
         {
            writer.WriteStartElement(item.Key.ToString());
            writer.WriteAttributeString("GammaC", item.Value.GammaC.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("GammaS", item.Value.GammaS.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("AlphaE", item.Value.AlphaE.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
         }
         writer.WriteEndElement();
      }

      public void ReadXml(XmlReader reader)
      {
         throw (new NotSupportedException());
      }

      public void ContinueDeserialization(XElement? fromItem)
      {
         // Nothing is changed when there is no WallMaterial child.
         XElement? file = fromItem.XPathSelectElement(@"WallMaterial");
         if (file == null) return;

         Value.StandardAnnex = file.EnumAttributeValue<StandardAnnexEnum>("StandardAnnex", Value.StandardAnnex);

         // Each sub-proxy receives the WallMaterial element itself and looks up its own child
         // beneath it.
         Value.ConcreteDesignParameters.GetSerializerProxy<IConcreteDesignParameters>().ContinueDeserialization(file);
         Value.Concrete.GetSerializerProxy<IConcrete>().ContinueDeserialization(file);
         Value.Steel.GetSerializerProxy<ISteel>().ContinueDeserialization(file);

         var partialFactors = file.XPathSelectElement(@"PartialFactors");
         // Without a PartialFactors element, the existing factor dictionary is left as it is.
         if (partialFactors == null) return;

         XmlHelpers.ReadPartialFactors(Value.PartialFactors, partialFactors);
      }
   }
}
