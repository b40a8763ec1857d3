/*
 * One compared quantity: both values as text, the error computed from them, and the resulting
 * pass/fail status.
 */
using System.Xml.Serialization;

namespace AutomaticValidation.Entites
{
    public class ValueValidation
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("reference")]
        public string Reference { get; set; }

        [XmlAttribute("current")]
        public string Current { get; set; }

        [XmlAttribute("error")]
        public double? Error { get; set; }

        [XmlAttribute("status")]
        public EnumValid Status { get; set; }
    }
}
