/*
 * Groups the cases for one path. Its status is Ok only if every case is Ok, so a project with no
 * cases is Ok.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace AutomaticValidation.Entites
{
    public class ProjectValidation
    {
        public ProjectValidation()
        {
            Cases = new List<CaseValidation>();
        }

        [XmlAttribute("path")]
        public string Path { get; set; }

        public List<CaseValidation> Cases { get; }

        [XmlAttribute("status")]
        public EnumValid Status 
        { 
            get => Cases.All(c => c.Status == EnumValid.Ok) ? EnumValid.Ok : EnumValid.Nok; 
        }
    }
}
