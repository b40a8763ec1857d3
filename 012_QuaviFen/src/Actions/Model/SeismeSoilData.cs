/*
 * Holds the seismic active (kaE) and passive (kpE) coefficients that an action applies to one
 * project soil layer on one side of the wall. It checks them, formats them as a print row and
 * orders them for the action panel. CheckIntegrity resets the object's own error list, then flags
 * each bad coefficient both on the object and on that coefficient's Data. The layer number, update
 * flag, parent action and error list carry XmlIgnore, so they are not written to or read from the
 * project XML.
 */
using System;
using System.Collections.Generic;
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Coefficients sismiques d'une couche de sol d'un côté de l'écran
    /// </summary>
    public class SeismeSoilData
    {
        public SeismeSoilData()
        {
            ErrorMessages = new ErrorMessages();
            CoefficientPousseeSismique = new Data("kaE", EnumDataType.SansUnite2Decimales);
            CoefficientButeeSismique = new Data("kpE", EnumDataType.SansUnite2Decimales);
        }

        /// <summary>
        /// Couche de sol du projet concernée
        /// </summary>
        public Soil SolModifie { get; set; }

        public EnumCoteParoi CoteApplication { get; set; }

        public Data CoefficientPousseeSismique { get; set; }

        public Data CoefficientButeeSismique { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public int NumeroSol { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsUpdatedFromProjectSoils { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public KReaAction ParentAction { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public ErrorMessages ErrorMessages { get; set; }

        /// <summary>
        /// Les coefficients doivent être renseignés et positifs
        /// </summary>
        public bool CheckIntegrity(KReaAction parentAction)
        {
            // Clearing first means a repeated check reports only what is wrong now on this object.
            ErrorMessages.Clear();
            foreach (Data d in new[] { CoefficientPousseeSismique, CoefficientButeeSismique })
            {
                // Zero passes; only an empty value or a negative one such as -0.1 is rejected, and
                // each coefficient is checked, so two bad ones add the message twice.
                if (d.IsNullOrVoid() || d.Value < 0)
                {
                    ErrorMessages.Add("SeismeSoilData.CoefficientInvalide");
                    d.ErrorMessages.Add("SeismeSoilData.CoefficientInvalide");
                }
            }
            return !ErrorMessages.HasError;
        }

        public List<string> GetStringToPrint(bool inline)
        {
            return new List<string>
            {
                $"{SolModifie?.Nom} ({CoteApplication})",
                CoefficientPousseeSismique.DisplayUnitAndValue,
                CoefficientButeeSismique.DisplayUnitAndValue
            };
        }

        /// <summary>
        /// Ordre d'affichage : côté gauche d'abord, puis numéro de couche
        /// </summary>
        public static int CompareForActionPanel(Project project, SeismeSoilData a, SeismeSoilData b)
        {
            int cote = a.CoteApplication.CompareTo(b.CoteApplication);
            // Rows are sorted first by the side's underlying enum value; only when both are on the
            // same side does the lower NumeroSol come first, so layers 3 and 1 on one side give 1,
            // then 3.
            return cote != 0 ? cote : a.NumeroSol.CompareTo(b.NumeroSol);
        }
    }
}
