using QuaviFen.Actions.Enums;
using QuaviFen.ConvertibleData;
using QuaviFen.Helpers;
using QuaviFen.Localization;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuaviFen.Actions.Actions3D
{
    /// <summary>
    /// Charge Surfacique 3D (herite de l'action ChargeTrapezoidale car mêmes données)
    /// </summary>
    public class ChargeSurfacique3D : ActionChargeTrapezoidale, IChoiceMultipleScreen
    {
        /// <summary>
        /// Est sur tous les écrans
        /// </summary>
        public bool EstTousLesEcrans => NumerosEcrans.Count == 0;

        /// <summary>
        /// Constructeur
        /// </summary>
        public ChargeSurfacique3D() : this(null)
        {
        }

        /// <summary>
        /// Les numéros d'écran
        /// </summary>
        public List<int> NumerosEcrans { get; set; } = new List<int>();

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="parentPhase">La phase parente</param>
        public ChargeSurfacique3D(Phase parentPhase) : base(parentPhase)
        {
            // The parameterless constructor passes a null phase here, so the defaults below are
            // set in both cases.
            TypeAction = EnumActions.ChargeSurfacique3D;

            //Valeurs par défaut
            ValeurChargeZt = ValeurChargeZt.GetInitializedData("qt", EnumDataType.Pression);
            // Top and bottom load values are pressures; the angle starts at 0.
            ValeurChargeZb = ValeurChargeZb.GetInitializedData("qb", EnumDataType.Pression);
            Angle = Angle.GetInitializedData("α", 0, EnumDataType.Angle);
        }

        #region Methods
        /// <summary>
        /// Permet de récupérer du texte décrivant les données d'une action (utilisé notamment pour l'impression et la synthèse des données de phase)
        /// </summary>
        /// <param name="forElu">Vrai si la génération de la string se fait pour la fenêtre ELU</param>
        /// <returns>La liste de string contenant les infos à imprimer</returns>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> stringToPrint = new List<string>();

            // Activation prints the full trapezoid; deactivation only the target number;
            // modification only the two load values.
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    stringToPrint.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}", LocalizedGroup.Controls]} n°{NumeroAction}");
                    stringToPrint.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.NiveauSuperieur", LocalizedGroup.Controls]} {NiveauHautTrapeze.DisplayUnitAndValue}");
                    stringToPrint.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.NiveauInferieur", LocalizedGroup.Controls]} {NiveauBasTrapeze.DisplayUnitAndValue}");
                    stringToPrint.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ValeurChargeZt", LocalizedGroup.Controls]} {ValeurChargeZt.DisplayUnitAndValue}");
                    stringToPrint.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ValeurChargeZb", LocalizedGroup.Controls]} {ValeurChargeZb.DisplayUnitAndValue}");

                    // Nature (permanent or variable) is printed only for the ELU window.
                    if (forElu)
                    {
                        stringToPrint.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.Action.Nature", LocalizedGroup.Controls]} {NatureChargePermanenteVariable.LocalizedString()}");
                    }
                    break;
                case EnumActiverDesactiver.Desactiver:
                    // Deactivation and modification print the target action's number, not this
                    // action's own number.
                    stringToPrint.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.{EnumActiverDesactiver.Desactiver}", LocalizedGroup.Controls]} n°{ActionCible.NumeroAction}");
                    break;
                case EnumActiverDesactiver.Modifier:
                    stringToPrint.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.{EnumActiverDesactiver.Modifier}", LocalizedGroup.Controls]} n°{ActionCible.NumeroAction}");
                    stringToPrint.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ValeurChargeZt", LocalizedGroup.Controls]} {ValeurChargeZt.DisplayUnitAndValue}");
                    stringToPrint.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ValeurChargeZb", LocalizedGroup.Controls]} {ValeurChargeZb.DisplayUnitAndValue}");
                    break;
            }

            return stringToPrint;
        }

        /// <summary>
        /// Effectue un check d'intégirté entre l'ActionOriginelle et this
        /// </summary>
        /// <returns>Vrai si c'est ok</returns>
        public override bool CheckIntegrity()
        {
            // The screen list is copied only when the base check passes.
            bool bRes = base.CheckIntegrity();

            if (bRes == true)
            {
                // When this action targets an original surface load, its screens are replaced by a
                // fresh copy of the original's list, so the two lists never share one instance.
                if (ActionOriginelle is ChargeSurfacique3D oActOrigineCS)
                {
                    NumerosEcrans = new List<int>();
                    foreach (int i_numEcran in oActOrigineCS.NumerosEcrans)
                    {
                        NumerosEcrans.Add(i_numEcran);
                    }
                }
            }

            return bRes;
        }
        #endregion
    }
}
