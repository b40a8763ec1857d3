/*
 * Stores a project's settings: name and file paths, unit system, structure type, standard,
 * landmark choice, display and crack-opening switches, and WkMaxCoefficient. It is marked
 * serializable and has no logic beyond its defaults.
 */
using System;
using System.Collections.Generic;
using SydeNo.ModelUtils;

namespace ScageBusinessLibrary.Options
{
    [Serializable]
    public class ProjectInfos : IProjectInfos, IHasEnumSystem
    {
        public string Name { get; set; }

        public string ProjectFilePath { get; set; }

        public List<string> SourceFilesPath { get; private set; }

        public EnumUnitSystem UnitSystem { get; set; }

        public EnumStructureType StructureType { get; set; }

        public EnumStandard Standard { get; set; }

        public string CalculationSection { get; set; }

        public EnumLandmark LandMark { get; set; }

        public bool ShowInitialMoment { get; set; }

        public string PersonnalizedLandmark { get; set; }

        public double WkMaxCoefficient { get; set; }

        public bool EnableCrackOpening { get; set; }

        /// <summary>
        /// String members start empty rather than null, except ProjectFilePath, which stays null
        /// until set. SourceFilesPath has a private setter, so callers fill this one list instead
        /// of replacing it.
        /// </summary>
        public ProjectInfos()
        {
            this.SourceFilesPath = new List<string>();
            this.Name = string.Empty;
            this.ShowInitialMoment = true;
            this.EnableCrackOpening = true;
            this.ProgramSource = ProgramSource.KRea;
            this.PersonnalizedLandmark = string.Empty;
            this.CalculationSection = string.Empty;
            this.LandMark = EnumLandmark.Ngf;
            this.UnitSystem = EnumUnitSystem.Metric;
            this.StructureType = EnumStructureType.BuildingsAndOthers;
            this.Standard = EnumStandard.EurocodeFrance;
            this.WkMaxCoefficient = 1000;
        }

        public ProgramSource ProgramSource { get; set; }
    }
}
