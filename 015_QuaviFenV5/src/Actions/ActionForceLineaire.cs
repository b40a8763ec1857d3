/*
 * Represents a force action with an application level, an effort value and an angle, which a phase
 * can activate, modify or deactivate by targeting an earlier action of the same kind. The
 * phase-taking constructor and InitFromDataLineDescriptor both go through InitInfos, which sets
 * defaults and prepares the three Data members, while the parameterless constructor sets nothing.
 * CheckIntegrity re-runs InitDataMembers before reading those members, validates their formats,
 * copies the target's geometry for non-activating entries and rebuilds ErrorMessages.
 * GetStringToPrint turns the resulting state into localized report lines.
 */
using QuaviFenV5.Actions.Utilities;
using QuaviFenV5.CasDeCharges;
using QuaviFenV5.ConvertibleData;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuaviFenV5.Actions
{
    public class ActionForceLineaire : ActionDesactivableCombinable
    {
        /// <summary>
        /// Sets the defaults of a newly activated action (Activer, ForceLineaire, Permanente,
        /// Defavorable), then prepares the Data members.
        /// </summary>
        private void InitInfos()
        {
            TypeActivation = EnumActiverDesactiver.Activer;
            TypeAction = EnumActions.ForceLineaire;
            NatureSurchargePermanenteVariable = EnumNatureChargePermanenteVariable.Permanente;
            NatureSurchargeDefavorableFavorable = EnumNatureChargeFavorableDefavorable.Defavorable;

            InitDataMembers();
        }

        /// <summary>
        /// Hands each current member to GetInitializedData with its symbol and data type and stores
        /// the result back, so it can run again from CheckIntegrity after deserialization.
        /// </summary>
        private void InitDataMembers()
        {
            NiveauApplication = DataHelper.GetInitializedData(NiveauApplication, "z", EnumDataType.DistanceCote, false);
            ValeurEffort = DataHelper.GetInitializedData(ValeurEffort, "F", EnumDataType.Effort, true);
            Angle = DataHelper.GetInitializedData(Angle, "α", EnumDataType.Angle, false);
        }

        /// <summary>
        /// Only the level is shifted by refValue; the effort and the angle are not positions and
        /// stay unchanged.
        /// </summary>
        public override void Transpose(double refValue)
        {
            NiveauApplication.Transpose(refValue);
        }

        protected override bool IsDesactivatedByExcRemb()
        {
            return false;
        }

        public Data NiveauApplication { get; set; }

        public Data ValeurEffort { get; set; }

        public Data Angle { get; set; }

        /// <summary>
        /// Excluded from XML because it is recomputed. An activating entry gets its rank among
        /// ForceLineaire actions in the phasage; modifying and deactivating entries show their
        /// target's number, or 0 when no target is set.
        /// </summary>
        [XmlIgnore]
        public override int NumeroAction
        {
            get
            {
                switch (TypeActivation)
                {
                    case EnumActiverDesactiver.Activer:
                        return GetNumeroActionInPhasage<ActionForceLineaire>();
                    default:
                        return ActionCible != null ? ActionCible.NumeroAction : 0;
                }
            }
        }

        public EnumNatureChargePermanenteVariable NatureSurchargePermanenteVariable { get; set; }
        public EnumNatureChargeFavorableDefavorable NatureSurchargeDefavorableFavorable { get; set; }

        /// <summary>
        /// For a Variable load the table shows "-", because the favourable/unfavourable choice is
        /// not printed for it; otherwise it shows the localized Defavorable or Favorable value.
        /// </summary>
        public string NatureSurchargeDefavorableFavorableStrForTablePrint
        {
            get
            {
                return NatureSurchargePermanenteVariable == EnumNatureChargePermanenteVariable.Variable ?
                    "-" : NatureSurchargeDefavorableFavorable.LocalizedString();
            }
        }

        /// <summary>
        /// XmlSerializer needs a parameterless constructor; members stay unset until the serializer
        /// or CheckIntegrity fills them.
        /// </summary>
        public ActionForceLineaire()
        {

        }

        /// <summary>
        /// InitInfos runs before ParentPhase is assigned, because it does not use the phase.
        /// </summary>
        public ActionForceLineaire(Phase parentPhase)
        {
            InitInfos();
            ParentPhase = parentPhase;
        }

        /// <summary>
        /// Mirrors the action to the other side of the wall: it swaps Gauche and Droite, leaves any
        /// other side value as is, and negates both effort and angle. For example, F = 10 with α =
        /// 15 on Gauche becomes F = -10 with α = -15 on Droite.
        /// </summary>
        public override void InverseAction()
        {
            switch (CoteApplication)
            {
                case EnumCoteParoi.Gauche:
                    CoteApplication = EnumCoteParoi.Droite;
                    break;
                case EnumCoteParoi.Droite:
                    CoteApplication = EnumCoteParoi.Gauche;
                    break;
                default:
                    break;
            }
            ValeurEffort.Value = -ValeurEffort.Value;
            Angle.Value = -Angle.Value;
        }

        /// <summary>
        /// Returns true when no error was recorded. InitDataMembers runs first so that members left
        /// unset after deserialization exist before they are checked, and ErrorMessages is cleared
        /// so the remaining messages come from the checks below.
        /// </summary>
        public override bool CheckIntegrity()
        {
            base.CheckIntegrity();
            InitDataMembers();
            ErrorMessages.Clear();

            // Format checks apply to Activer and Modifier entries; a Desactiver entry only goes
            // through the target lookup at the end.
            if (TypeActivation != EnumActiverDesactiver.Desactiver)
            {
                // Only an activating entry validates its own level and angle; a Modifier entry
                // takes them from its target in the else branch.
                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    Data newValue = DataHelper.CheckDataFormat(NiveauApplication, ErrorMessages);
                    Data newAngle = DataHelper.CheckDataFormat(Angle, ErrorMessages);

                    // The level is copied back only when its parsed form is usable, and it must
                    // then lie on the wall at this phase's position in the ordered phase list.
                    if (!DataHelper.IsNullOrVoid(newValue))
                    {
                        NiveauApplication.CopyFrom(newValue);

                        if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(newValue, ParentPhase.IndexInOrderedPhaseList))
                        {
                            AddError(NiveauApplication, "ForceLineairePanel.ZHorsEcran");
                        }
                    }

                    if (!DataHelper.IsNullOrVoid(newAngle))
                    {
                        Angle.CopyFrom(newAngle);
                    }

                    // Combination families are checked only for phases after the first ordered
                    // phase (index > 0).
                    if (ParentPhase.IndexInOrderedPhaseList > 0)
                    {
                        if (!Combinaison.checkCombinableFieldsIntegrity(this, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject))
                        {
                            AddError(null, "CommonErrors.AucuneSelectionFamille");
                        }
                    }
                }
                else
                {
                    // A Modifier entry copies level, angle and side from its target, so only the
                    // effort can differ. With no target these fields keep their values, and the
                    // final block reports the error.
                    if (ActionCible != null)
                    {
                        NiveauApplication.CopyFrom(((ActionForceLineaire)ActionCible).NiveauApplication);
                        Angle.CopyFrom(((ActionForceLineaire)ActionCible).Angle);
                        CoteApplication = ActionCible.CoteApplication;
                    }
                }

                // A Variable load is always stored as Defavorable, whatever was chosen before.
                if (NatureSurchargePermanenteVariable == EnumNatureChargePermanenteVariable.Variable)
                {
                    NatureSurchargeDefavorableFavorable = EnumNatureChargeFavorableDefavorable.Defavorable;
                }

                // The effort is checked for both Activer and Modifier entries, because it is the
                // one value a Modifier entry can change.
                Data newEffort = DataHelper.CheckDataFormat(ValeurEffort, ErrorMessages);
                if (!DataHelper.IsNullOrVoid(newEffort))
                {
                    ValeurEffort.CopyFrom(newEffort);
                }
            }

            // Modifier and Desactiver entries need a target that is still active at this phase. A
            // target whose identifier is not found in that list is cleared, which then raises
            // AucuneSelection.
            if (TypeActivation != EnumActiverDesactiver.Activer)
            {
                List<KReaAction> liste = ParentPhase.ParentPhasage.GetActionsActivesAtPhase(EnumActions.ForceLineaire, ParentPhase, true, this);

                if (ActionCible != null && !SearchActionInListDesactivableByGuid(liste, ActionCible.Identifiant))
                {
                    ActionCible = null;
                }

                if (ActionCible == null)
                {
                    AddError(null, "ForceLineairePanel.AucuneSelection");
                }
            }

            return !HasError;
        }

        /// <summary>
        /// Builds report lines: a heading with the action number, then tab-indented details.
        /// Modifier prints only the effort, since level and angle come from the target, and
        /// Desactiver prints only the target's number.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> ligne = new List<string>();

            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    ligne.Add(Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), Localization.LocalizedGroup.Controls] + " n°" + NumeroAction);
                    ligne.Add("\t" + Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.NiveauApplication", GetType().Name.ToString()), Localization.LocalizedGroup.Controls] + " " + NiveauApplication.DisplayUnitAndValue);
                    ligne.Add("\t" + Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.ValeurEffort", GetType().Name.ToString()), Localization.LocalizedGroup.Controls] + " " + ValeurEffort.DisplayUnitAndValue);

                    ligne.Add("\t" + Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Angle", GetType().Name.ToString()), Localization.LocalizedGroup.Controls] + " " + Angle.DisplayUnitAndValue);

                    // For ELU output the nature is added: a Variable load shows only that, while a
                    // Permanente one also shows its favourable/unfavourable side.
                    if (forElu == true)
                    {
                        if (NatureSurchargePermanenteVariable == EnumNatureChargePermanenteVariable.Variable)
                            ligne.Add("\t" + Project.Localizer[string.Format("KreaPrintSynthPhas.Action.Nature", GetType().Name.ToString()), Localization.LocalizedGroup.Controls] + " " + NatureSurchargePermanenteVariable.LocalizedString());
                        else
                            ligne.Add("\t" + Project.Localizer[string.Format("KreaPrintSynthPhas.Action.Nature", GetType().Name.ToString()), Localization.LocalizedGroup.Controls] + " " + NatureSurchargePermanenteVariable.LocalizedString() + " - " + NatureSurchargeDefavorableFavorable.LocalizedString());
                    }
                    break;
                case EnumActiverDesactiver.Desactiver:
                    int n = ((ActionForceLineaire)ActionCible).NumeroAction;

                    ligne.Add(Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), Localization.LocalizedGroup.Controls] + " n°" + n);

                    break;
                case EnumActiverDesactiver.Modifier:
                    ligne.Add(Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), Localization.LocalizedGroup.Controls] + " n°" + NumeroAction);
                    ligne.Add("\t" + Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.ValeurEffort", GetType().Name.ToString()), Localization.LocalizedGroup.Controls] + " " + ValeurEffort.DisplayUnitAndValue);

                    break;
                default:
                    break;
            }

            return ligne;
        }

        /// <summary>
        /// Rebuilds an activating action from a data line: parameters 2, 3 and 4 give level, effort
        /// and angle, converted to their data types. Parameters 5 and 6 are flags: 0 gives
        /// Defavorable and Permanente, and any other integer gives Favorable and Variable.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            InitInfos();
            NiveauApplication.Value = (double)oLine.ParametreValueConverted(2, EnumDataType.DistanceCote);
            ValeurEffort.Value = (double)oLine.ParametreValueConverted(3, EnumDataType.Effort);
            Angle.Value = (double)oLine.ParametreValueConverted(4, EnumDataType.Angle);

            if (System.Convert.ToInt32(oLine.Parametres(5)) == 0)
            {
                NatureSurchargeDefavorableFavorable = EnumNatureChargeFavorableDefavorable.Defavorable;
            }
            else
            {
                NatureSurchargeDefavorableFavorable = EnumNatureChargeFavorableDefavorable.Favorable;
            }

            if (System.Convert.ToInt32(oLine.Parametres(6)) == 0)
            {
                NatureSurchargePermanenteVariable = EnumNatureChargePermanenteVariable.Permanente;
            }
            else
            {
                NatureSurchargePermanenteVariable = EnumNatureChargePermanenteVariable.Variable;
            }
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
    }
}
