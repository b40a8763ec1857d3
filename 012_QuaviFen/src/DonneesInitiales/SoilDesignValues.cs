/*
 * Holds two sets of soil design values, Miss and Mel, and turns them into localized text for
 * printed results. Each SoilDesignValuesSet creates seven Data values with their symbols and data
 * types in its constructor. SoilDesignValues.GetStringToPrint wraps the text of each set with its
 * own localized heading. The inline flag switches every piece between a single tab-prefixed run
 * and a multi-line block.
 */
using System.Collections.Generic;
using QuaviFen.Localization;

namespace QuaviFen.DonneesInitiales
{
    public class SoilDesignValues

    {
        public SoilDesignValuesSet Miss { get; }
        public SoilDesignValuesSet Mel { get; }

        public SoilDesignValues()
        {
            Miss = new SoilDesignValuesSet();
            Mel= new SoilDesignValuesSet();
        }
        
        /// <summary>
        /// Returns four elements in order: Miss heading, Miss text, Mel heading, Mel text. Headings
        /// end with CRLF and get a double tab prefix when inline.
        /// </summary>
        public List<string> GetStringToPrint(bool inline)
        {
            List<string> res = new List<string>();
            var tab = inline ? "\t\t" : string.Empty;
           
            res.Add(tab+Project.Localizer["KreaPrintResultsTab.MissDesignValues", LocalizedGroup.Controls] + "\r\n");
            res.Add(Miss.GetStringToPrint(inline));
            
            res.Add(tab+ Project.Localizer["KreaPrintResultsTab.MelDesignValues", LocalizedGroup.Controls] + "\r\n");
            res.Add(Mel.GetStringToPrint(inline));
            // The Mel text carries no trailing line break of its own, so one is appended to the
            // last element to close the block.
            res[res.Count - 1] = res[res.Count - 1] + "\r\n";
            return res;
        }
    }

    public class SoilDesignValuesSet
    {
        public ConvertibleData.Data Phi { get; }
        public ConvertibleData.Data C{ get; }
        public ConvertibleData.Data DeltaC { get; }
        public ConvertibleData.Data KaY { get; }

        public ConvertibleData.Data KpY { get; }
    
        public ConvertibleData.Data Kac { get; }

        public ConvertibleData.Data Kpc { get; }
        /// <summary>
        /// The properties are get-only, so the constructor is the only place they are set. All
        /// seven are flagged as not mandatory UI information.
        /// </summary>
        public  SoilDesignValuesSet()
        {
            Phi = ConvertibleData.DataHelper.GetInitializedData
                (Phi, "φ", ConvertibleData.EnumDataType.Angle, isMandatoryUiInformation: false);
            C = ConvertibleData.DataHelper.GetInitializedData
                (C, "c", ConvertibleData.EnumDataType.Cohesion, isMandatoryUiInformation: false);
            DeltaC = ConvertibleData.DataHelper.GetInitializedData
                (DeltaC, "dc", ConvertibleData.EnumDataType.IncrementCohesion, isMandatoryUiInformation: false);
            KaY = ConvertibleData.DataHelper.GetInitializedData
                (KaY, "kaγ", ConvertibleData.EnumDataType.SansUnite, isMandatoryUiInformation: false);
            KpY = ConvertibleData.DataHelper.GetInitializedData
                (KpY, "kpγ", ConvertibleData.EnumDataType.SansUnite, isMandatoryUiInformation: false);
            Kac = ConvertibleData.DataHelper.GetInitializedData
                (Kac, "kac", ConvertibleData.EnumDataType.SansUnite, isMandatoryUiInformation: false);
           Kpc = ConvertibleData.DataHelper.GetInitializedData
                (Kpc, "kpc", ConvertibleData.EnumDataType.SansUnite, isMandatoryUiInformation: false);
        }

        /// <summary>
        /// Builds one string of seven "label+design suffix value" pairs, each followed by AddTab
        /// with 1 when inline and 2 otherwise. Without inline, the pairs are grouped on four lines:
        /// φ and c, then dc, then kaγ and kpγ, then kac and kpc. With inline, they all stay on one
        /// line after a double tab.
        /// </summary>
        public string GetStringToPrint(bool inline)
        {
            // Joins the localized label and the displayed unit and value with a single space.
            string lineBase = "{0} {1}"; 
            
            var space = inline ? 1 : 2;
            var tab = inline ? "\t\t" : string.Empty; 

            // tab starts as the inline prefix and then accumulates the whole text that is
            // returned.
            tab += string.Format(lineBase, Project.Localizer
                                           ["Resultats2DForm.Control.ctlRowLibelleCouchePhi", LocalizedGroup.Controls]
                                       +Project.Localizer
                                           ["Resultats2DForm.Control.ctlDesignSuffix", LocalizedGroup.Controls], Phi.DisplayUnitAndValue).AddTab(space);
            tab += string.Format(lineBase, Project.Localizer
                                           ["Resultats2DForm.Control.ctlRowLibelleCoucheC", LocalizedGroup.Controls]
                                       + Project.Localizer
                                           ["Resultats2DForm.Control.ctlDesignSuffix", LocalizedGroup.Controls], C.DisplayUnitAndValue).AddTab(space);
            // Line breaks are added only in block mode, and they are what split the pairs into
            // groups.
            if (!inline)
            {
                tab += "\r\n";
            }

            tab += string.Format(lineBase, Project.Localizer
                                           ["Resultats2DForm.Control.ctlRowLibelleCoucheDc", LocalizedGroup.Controls]
                                         + Project.Localizer
                                           ["Resultats2DForm.Control.ctlDesignSuffix", LocalizedGroup.Controls], DeltaC.DisplayUnitAndValue).AddTab(space);
            if (!inline)
            {
                tab += "\r\n";
            }
              
            tab += string.Format(lineBase, Project.Localizer
                                         ["Resultats2DForm.Control.ctlRowLibelleCoucheKay", LocalizedGroup.Controls]
                                         + Project.Localizer
                                           ["Resultats2DForm.Control.ctlDesignSuffix", LocalizedGroup.Controls], KaY.DisplayUnitAndValue).AddTab(space);
            tab += string.Format(lineBase, Project.Localizer
                                         ["Resultats2DForm.Control.ctlRowLibelleCoucheKpy", LocalizedGroup.Controls]
                                         + Project.Localizer
                                           ["Resultats2DForm.Control.ctlDesignSuffix", LocalizedGroup.Controls], KpY.DisplayUnitAndValue).AddTab(space);
            if (!inline)
            {
                tab += "\r\n";
            }
            tab += string.Format(lineBase, Project.Localizer
                                         ["Resultats2DForm.Control.ctlRowLibelleCoucheKac", LocalizedGroup.Controls]
                                         + Project.Localizer
                                         ["Resultats2DForm.Control.ctlDesignSuffix", LocalizedGroup.Controls], Kac.DisplayUnitAndValue).AddTab(space);
            // The last pair also ends with the AddTab result, like every other pair, and gets no
            // line break.
            tab += string.Format(lineBase, Project.Localizer
                                         ["Resultats2DForm.Control.ctlRowLibelleCoucheKpc", LocalizedGroup.Controls]
                                         + Project.Localizer
                                         ["Resultats2DForm.Control.ctlDesignSuffix", LocalizedGroup.Controls], Kpc.DisplayUnitAndValue)
                .AddTab(space);
            return tab;

        }
    }
}
