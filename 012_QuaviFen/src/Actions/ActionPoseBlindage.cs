/*
 * Models the installation of trench sheeting within a phase. Only the foot level is stored; the
 * head level is derived on each read from the reduced-thrust actions found from the phasing's
 * initial phase. InitValues defaults the foot level to the lower of the two ground levels.
 * CheckIntegrity requires the foot level to lie between the lowest lower level and the highest
 * upper level of those reduced-thrust actions. Every above or below comparison goes through
 * SoilHelper with the project's TypeProjetCotesProfondeurs option.
 */
using QuaviFen.ConvertibleData;
using QuaviFen.Helpers;
using QuaviFen.Localization;
using System.Collections.Generic;
using System.Linq;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Represents a "trench sheeting installation" action
    /// </summary>
    public class ActionPoseBlindage : KReaAction
    {
        /// <summary>
        /// The only stored level of the action; it is the value that is validated, transposed,
        /// printed and read from data lines.
        /// </summary>
        public Data NiveauPiedBlindage { get; set; }// Z
        /// <summary>
        /// Get-only and recomputed on every read, so XmlSerializer does not write it. When no
        /// reduced-thrust action exists it returns an empty Data.
        /// </summary>
        public Data NiveauTeteBlindage // z
        {
            get
            {
                // The search starts at the initial phase of the phasing, not at this action's own
                // phase.
                List<KReaAction> listPousseeReducte = ActionHelper.GetListeDesActionsDuType(ParentPhase.ParentPhasage.InitialPhase, EnumActions.PousseeReduite);
                return GetHigherValuePousseeReduite(listPousseeReducte);
            }
        }

        public ActionPoseBlindage()
        {
        }
        public ActionPoseBlindage(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            TypeAction = EnumActions.PoseBlindage;
            NiveauPiedBlindage = new Data("z", EnumDataType.DistanceCote);
            // Called after NiveauPiedBlindage is created, because InitValues writes into it and
            // reads the ground levels through ParentPhase.
            InitValues();
        }
        public void InitValues()
        {
            // Both ground levels are taken for this action's phase.
            Data NivTerrainGauche = ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(EnumCoteParoi.Gauche, ParentPhase, true, true);
            Data NivTerrainDroite = ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(EnumCoteParoi.Droite, ParentPhase, true, true);

            // If either side has no ground level, the foot level stays without a value and
            // CheckIntegrity reports the format problem.
            if (!DataHelper.IsNullOrVoid(NivTerrainGauche) && !DataHelper.IsNullOrVoid(NivTerrainDroite))
            {
                // Takes the lower of the two ground levels: the right one when it is below the
                // left one, otherwise the left one, including when both are equal.
                NiveauPiedBlindage.Value = SoilHelper.Point1EstEnDessousDePoint2(NivTerrainDroite, NivTerrainGauche, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs) ?
                                            NivTerrainDroite.Value : NivTerrainGauche.Value;
            }
        }

        /// <summary>
        /// Only the stored foot level is shifted; the head level follows the reduced-thrust
        /// actions.
        /// </summary>
        public override void Transpose(double refValue)
        {
            NiveauPiedBlindage.Transpose(refValue);
        }

        // On recupere le point de poussee reduite le plus haut
        private Data GetHigherValuePousseeReduite(List<KReaAction> listPousseeReduite)
        {
            // Starts void so that the first action's upper level is always taken; stays void for
            // an empty list.
            Data highestPousseeReduite = new Data();

            // The foreach casts every element to ActionPousseeReduite, so the list must contain
            // only that type or an InvalidCastException is thrown.
            foreach (ActionPousseeReduite aPousseeReduite in listPousseeReduite)
            {
                if (DataHelper.IsNullOrVoid(highestPousseeReduite) || SoilHelper.Point1EstAuDessusDePoint2(aPousseeReduite.NiveauSuperieur, highestPousseeReduite, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    highestPousseeReduite.CopyFrom(aPousseeReduite.NiveauSuperieur);
                }
            }
            return highestPousseeReduite;
        }

        // On recupere le point de poussee reduite le plus bas
        private Data GetLowerValuePousseeReduite(List<KReaAction> listPousseeReduite)
        {
            // Mirror of the method above: it keeps the lowest NiveauInferieur, and stays void for
            // an empty list.
            Data lowestPousseeReduite = new Data();
            foreach (ActionPousseeReduite aPousseeReduite in listPousseeReduite)
            {
                if (DataHelper.IsNullOrVoid(lowestPousseeReduite) || SoilHelper.Point1EstEnDessousDePoint2(aPousseeReduite.NiveauInferieur, lowestPousseeReduite, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    lowestPousseeReduite.CopyFrom(aPousseeReduite.NiveauInferieur);
                }
            }
            return lowestPousseeReduite;
        }

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();

            // The format check runs first; the range check below only applies when it yields a
            // value.
            Data newPosition = DataHelper.CheckDataFormat(NiveauPiedBlindage, ErrorMessages);
            // Uses the same search from the initial phase as NiveauTeteBlindage, so the bounds and
            // the head level come from the same actions.
            List<KReaAction> listPousseeReduite = ActionHelper.GetListeDesActionsDuType(ParentPhase.ParentPhasage.InitialPhase, EnumActions.PousseeReduite);
            if (!DataHelper.IsNullOrVoid(newPosition))
            {
                NiveauPiedBlindage.CopyFrom(newPosition);

                // Le niveau doit etre compris entre les niveaux extremes de poussee reduite
                if (listPousseeReduite == null || listPousseeReduite.Count <= 0)
                    AddError(NiveauPiedBlindage, "PoseBlindagePanel.ErreurPousseeReduite");
                else
                {
                    // If any reduced-thrust action is itself invalid, its levels cannot serve as
                    // bounds, so the range check is skipped and a single error is added.
                    if (listPousseeReduite.Exists(n => n.HasError))
                        AddError(NiveauPiedBlindage, "PoseBlindagePanel.ErreurPousseeReduite");
                    else
                    {
                        var lowestPousseeReducte = GetLowerValuePousseeReduite(listPousseeReduite);
                        var highestPousseeReducte = GetHigherValuePousseeReduite(listPousseeReduite);

                        // The range is inclusive at both ends: a foot level exactly at the highest
                        // upper level or at the lowest lower level is accepted.
                        if (!SoilHelper.Point1EstEnDessousOuMemeNiveauQuePoint2(newPosition, highestPousseeReducte, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs) ||
                            !SoilHelper.Point1EstAuDessusOuMemeNiveauQuePoint2(newPosition, lowestPousseeReducte, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                        {
                            AddError(NiveauPiedBlindage, "PoseBlindagePanel.ZHorsEcran");

                        }
                    }
                }
            }
            // Validity comes from HasError, so it covers both format errors and the range errors
            // added above.
            return !HasError;
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> result;

            // Prints a title line and the foot level; the derived head level is not printed.
            result = [
                string.Format(@"{0}", Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}", GetType().Name.ToString())]),
                string.Format("\t{0} {1}", Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.NiveauPiedBlindage", GetType().Name.ToString())], NiveauPiedBlindage.DisplayUnitAndValue),
            ];

            return result;
        }

        /// <summary>
        /// The foot level is read from parameter 1, the only value on a #PoseBlind line.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // Pose blindages: #PoseBlind         6.385
            NiveauPiedBlindage.Value = oLine.ParametreValueConverted(1, EnumDataType.DistanceCote);
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
    }
}
