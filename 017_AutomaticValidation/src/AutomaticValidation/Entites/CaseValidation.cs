/*
 * Holds the compared values of one test case for the XML report, with an overall status derived
 * from those values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace AutomaticValidation.Entites
{
    public class CaseValidation
    {
        public CaseValidation()
        {
            Values = new List<ValueValidation>();
        }

        [XmlAttribute("name")]
        public string Name { get; set; }

        public List<ValueValidation> Values { get; }

        [XmlAttribute("status")]
        public EnumValid Status 
        { 
            // An empty Values list yields Ok.
            get => Values.All(v => v.Status == EnumValid.Ok) ? EnumValid.Ok : EnumValid.Nok; 
        }
    }
}
