/*
 * Saves a circular cage ring's bar type by name and restores it through the bar-type provider.
 */
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using CommonServiceLocator;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Shared;

namespace Providers.Files;

public class RingSerializer : ISerializerProxy<IRing>, IXmlSerializable
{
    public IRing Value { get; set; }

    #region Implements IXmlSerializable
    public XmlSchema? GetSchema()
    {
        return null;
    }

    public void WriteXml(XmlWriter writer)
    {
        // Only the name is stored. All other bar-type data comes from the provider when the ring
        // is read.
        writer.WriteAttributeString("BarType", Value.BarType.Name);
    }

    public void ReadXml(XmlReader reader)
    {
        throw new NotSupportedException();
    }
    #endregion

    public void ContinueDeserialization(XElement fromItem)
    {
        // A missing BarType attribute falls back to "HA16". The name is resolved by
        // IBarTypeProvider, so only names it knows round-trip.
        Value.BarType = ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName(fromItem.StringAttributeValue("BarType", "HA16"));
    }
}
