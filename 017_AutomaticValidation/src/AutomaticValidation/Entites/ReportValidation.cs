/*
 * Root of the XML report: run metadata plus the project list. The counts are computed on each
 * read, not stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace AutomaticValidation.Entites
{
    [XmlRoot(ElementName = "report")]
    public class ReportValidation
    {
        public ReportValidation()
        {
            // The start time is captured in UTC at construction and has no setter; EndDate keeps
            // its default value until a caller assigns it.
            StartDate = DateTime.UtcNow;
            Projects = new List<ProjectValidation>();
        }

        [XmlAttribute("softwareName")]
        public string SoftwareName { get; set; }

        [XmlAttribute("softwareVersion")]
        public string Version { get; set; }

        [XmlAttribute("kernelHash")]
        public string KernelHash { get; set; }

        [XmlAttribute("pathToValidate")]
        public string PathToValidate { get; set; }

        [XmlAttribute("startTime")]
        public DateTime StartDate { get; }

        [XmlAttribute("stopTime")]
        public DateTime EndDate { get; set; }

        public List<ProjectValidation> Projects { get; }

        [XmlAttribute("projectCount")]
        public int ProjectCount 
        {
            get => Projects.Count; 
        }

        [XmlAttribute("caseCount")]
        public int CaseCount 
        { 
            get => Projects.Sum(p => p.Cases.Count); 
        }

        [XmlAttribute("anomalyCount")]
        public int AnomalyCount 
        { 
            // Counts Nok values across every case of every project, so one failing case with three
            // bad values adds three.
            get => Projects.Sum(p => p.Cases.Sum(c => c.Values.Count(v => v.Status == EnumValid.Nok))); 
        }
    }
}
