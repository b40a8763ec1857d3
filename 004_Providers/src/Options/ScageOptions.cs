using System;
using System.Collections.Generic;
using System.IO;
using Providers.Files;
using ScageBusinessLibrary.Options;
using SydeNo.ModelUtils;

namespace Providers.Options
{
    /// <summary>
    /// The user's options, kept in an XML file in the user's application data folder. The file
    /// is read when the options are created, so every consumer of the shared instance sees the
    /// saved values; callers save it through its serializer at DestPath.
    /// </summary>
    public class ScageOptions : IOptionFile
    {
        /// <summary>
        /// Languages offered by the program, as culture codes.
        /// </summary>
        public static List<string> AvailableLanguageCode { get; } = new List<string> { "en", "fr" };

        public ScageOptions()
        {
            // The folder is made here so that saving at DestPath finds it.
            Directory.CreateDirectory(Path.GetDirectoryName(DestPath));
            if (File.Exists(DestPath))
            {
                this.GetSerializerProxy<IOptionFile>().DeserializeFromFile(DestPath);
            }
        }

        public string DestPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Scage", "options.xml");

        public string CustomerImagePath { get; set; } = "";
        public string Language { get; set; } = "";
        public string SelectedKey { get; set; } = "";
        public int NumberOfBarsPerGroup { get; set; } = 3;
        public EnumUnitSystem UnitSystem { get; set; } = EnumUnitSystem.Metric;
        public ILayout MaterialsLayout { get; set; }
        public ILayout CalculatorLayout { get; set; }
        public ILayout CrossSectionsLayout { get; set; }
        public bool CalculateAutomatically { get; set; }
        public bool ChangeBendingMomentSignConvention { get; set; }
        public bool DisableModule2 { get; set; }
        public bool FillAutomaticallyLongitudinalBarDimensions { get; set; } = true;
        public EnumDiameterSteelBarRepresentation DiameterUsedForSteelBarRepresentation { get; set; }
    }
}
