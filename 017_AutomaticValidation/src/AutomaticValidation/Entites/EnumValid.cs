/*
 * Pass/fail result, written to XML as NOK or OK.
 */
using System.Xml.Serialization;

namespace AutomaticValidation.Entites
{
    public enum EnumValid
    {
        [XmlEnum("NOK")]
        Nok,

        [XmlEnum("OK")]
        Ok
    }
}
