/*
 * Represents an excavation on one side of the wall, limited to chosen screens, or to every screen
 * when NumerosEcrans is empty. The phase constructor picks the side. CheckIntegrity validates the
 * level against the previous phase's soil top and the wall bottom, and against other excavations
 * or backfills on the same side in the same phase. Conflicts are reported on both actions
 * involved.
 */
using QuaviFen.ConvertibleData;
using QuaviFen.Helpers;
using QuaviFen.Localization;

namespace QuaviFen.Actions.Actions3D
{
    [Serializable]
    public class ActionExcavation3D : ActionExcavationEau, IChoiceMultipleScreen
    {
        public ActionExcavation3D() { }

        /// <summary>
        /// Screen numbers this excavation applies to; an empty list means all screens, as
        /// EstTousLesEcrans shows.
        /// </summary>
        public List<int> NumerosEcrans { get; set; } = new List<int>();

        public bool EstTousLesEcrans => this.NumerosEcrans.Count == 0;

        public ActionExcavation3D(Phase parentPhase)
        {
            this.ParentPhase = parentPhase;
            this.TypeAction = EnumActions.Excavation3D;

            // A second excavation in a phase goes to the right when a left one already exists;
            // otherwise it starts on the left.
            if (ActionHelper.ExisteAction(parentPhase, EnumActions.Excavation3D, EnumCoteParoi.Gauche, null))
            {
                this.CoteApplication = EnumCoteParoi.Droite;
            }
            else
            {
                this.CoteApplication = EnumCoteParoi.Gauche;
            }

            this.NiveauExcavation = new Data("zh", EnumDataType.DistanceCote, false);

            this.InitValues();
        }

        public override bool CheckIntegrity()
        {
            // Cleared first so that messages from an earlier run do not remain.
            this.ErrorMessages.Clear();

            Data validData = DataHelper.CheckDataFormat(this.NiveauExcavation, this.ErrorMessages);
            if (!DataHelper.IsNullOrVoid(validData))
            {
                this.NiveauExcavation.CopyFrom(validData);

                // With no screens chosen, 0 is passed for the single soil lookup. Each further
                // screen's soil top is merged in with DataHelper.GetMinOrMaxData.
                int firstEcran = this.NumerosEcrans.Count > 0 ? this.NumerosEcrans[0] : 0;
                Data niveauTop = this.ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(this.CoteApplication, this.ParentPhase.PreviousPhase, true, true, false, firstEcran);
                for (int i = 1; i < this.NumerosEcrans.Count; i++)
                {
                    Data niveauTopLocal = this.ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(this.CoteApplication, this.ParentPhase.PreviousPhase, true, true, false, this.NumerosEcrans[i]);
                    niveauTop = DataHelper.GetMinOrMaxData(niveauTop, niveauTopLocal, false);
                }

                if (!DataHelper.IsNullOrVoid(niveauTop))
                {
                    // zh must be at or below the soil top, judged under the project's
                    // TypeProjetCotesProfondeurs option.
                    if (!SoilHelper.Point1EstEnDessousOuMemeNiveauQuePoint2(validData, niveauTop, this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                    {
                        this.AddError(this.NiveauExcavation, "ExcavationEauPanel.ZhSupNiveauSol");
                    }
                }
                else
                {
                    this.AddError(this.NiveauExcavation, "ExcavationEauPanel.AucunSolDefini");
                }
            }

            // A missing wall bottom at this phase, or a level below it, gives the ZhInfEcran
            // error.
            Data niveauBase = ProjectHelper.GetWallBottomAtPhase(this.ParentPhase, null);
            if (DataHelper.IsNullOrVoid(niveauBase) || SoilHelper.Point1EstEnDessousDePoint2(validData, niveauBase, this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
            {
                this.AddError(this.NiveauExcavation, "ExcavationEauPanel.ZhInfEcran");
            }

            // Two actions on the same side conflict when either covers all screens or they share a
            // screen. The error goes on both, and the loop stops at the first conflict. Example:
            // screens {1,2} against a backfill on {2,3} on the same side share screen 2, so they
            // conflict.
            foreach (var action in this.ParentPhase.Actions)
            {
                if (action is ActionRemblaiement3D actionRemblaiement && this.CoteApplication == actionRemblaiement.CoteApplication)
                {
                    bool cetEcranEstTout = actionRemblaiement.EstTousLesEcrans;
                    if (this.EstTousLesEcrans || cetEcranEstTout || this.NumerosEcrans.Intersect(actionRemblaiement.NumerosEcrans).Any())
                    {
                        this.AddError(null, "CommonErrors.CoteApplicationNonDisponible3d");
                        actionRemblaiement.AddError(null, "CommonErrors.CoteApplicationNonDisponible3d");
                        break;
                    }
                }
                if (action is ActionExcavation3D actionExcavation && action != this && this.CoteApplication == actionExcavation.CoteApplication)
                {
                    if (this.EstTousLesEcrans || actionExcavation.EstTousLesEcrans || this.NumerosEcrans.Intersect(actionExcavation.NumerosEcrans).Any())
                    {
                        this.AddError(null, "CommonErrors.CoteApplicationNonDisponible3d");
                        actionExcavation.AddError(null, "CommonErrors.CoteApplicationNonDisponible3d");
                        break;
                    }
                }
            }


            return !this.HasError;
        }

        public override string GetLocalizedActionName()
        {
            return this.TypeAction.LocalizedString();
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            return new List<string>()
            {
                $"{Project.Localizer[$"KreaPrintSynthPhas.{this.GetType().Name.ToString()}", LocalizedGroup.Controls]} {Project.Localizer[$"KreaPrintSynthPhas.ActionExcavationEau.{this.CoteApplication.ToString()}", LocalizedGroup.Controls]}",
                $"\t{Project.Localizer[$"KreaPrintSynthPhas.{this.GetType().Name.ToString()}.NiveauExcavation", LocalizedGroup.Controls]} {this.NiveauExcavation.DisplayUnitAndValue}"
            };
        }

        /// <summary>
        /// Parameter 1 equal to INTERIEUR selects the left side, and any other value selects the
        /// right; parameter 2 is read as a level.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            if (oLine.Parametres(1) == "INTERIEUR")
            {
                this.CoteApplication = EnumCoteParoi.Gauche;
            }
            else
            {
                this.CoteApplication = EnumCoteParoi.Droite;
            }

            this.NiveauExcavation.Value = oLine.ParametreValueConverted(2, EnumDataType.DistanceCote);
        }

        /// <summary>
        /// Only the excavation level is transposed.
        /// </summary>
        public override void Transpose(double refValue)
        {
            this.NiveauExcavation.Transpose(refValue);
        }
    }
}
