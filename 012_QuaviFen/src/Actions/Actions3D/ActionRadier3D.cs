/*
 * Raft slab action built on ActionDalle3D. Besides the inherited slab checks, it verifies two
 * things against the ground level on the left side of every structure wall in the current phase:
 * that this level is the same for all walls, and that the slab's base lies at or below it.
 */
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;
using QuaviFen.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace QuaviFen.Actions.Actions3D
{
    public class ActionRadier3D : ActionDalle3D, IPlateAction
    {
        /// <summary>
        /// Constant: every raft reports a SolBase of 1.
        /// </summary>
        public int SolBase { get { return 1; } }

        public ActionRadier3D()
        {
            TypeAction = EnumActions.ActionRadier3D;
        }
        /// <summary>
        /// Only this constructor turns TravailTraction on. The parameterless one sets the action
        /// type alone.
        /// </summary>
        public ActionRadier3D(Phase parentPhase) : base(parentPhase)
        {
            TypeAction = EnumActions.ActionRadier3D;
            TravailTraction = true;
        }
        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
        /// <summary>
        /// The result of the base check is not used directly; its errors are picked up through
        /// HasError at the end.
        /// </summary>
        public override bool CheckIntegrity()
        {
            base.CheckIntegrity();

            if (TypeActivation == EnumActiverDesactiver.Activer && !DataHelper.IsNullOrVoid(NiveauBaseDalle) && !DataHelper.IsNullOrVoid(Epaisseur))
            {
                // The level under test is the base level minus half the thickness. For example,
                // base 10.0 and thickness 0.6 give 9.7. It is built as a new Data from
                // NiveauBaseDalle.
                Data niveauBaseDalle = new Data(NiveauBaseDalle);
                niveauBaseDalle.Value = NiveauBaseDalle.Value - Epaisseur.Value / 2.0;

                EnumTypeProjetCotesProfondeurs typeProjetCotesProfondeurs = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs;

                List<WallStructure> structureWalls = ActionHelper.GetStructureWalls(this);

                // Reports non-uniform ground as soon as two walls give different left-side ground
                // levels. A single wall, or none, never triggers this error.
                if (structureWalls.Select(w => ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(EnumCoteParoi.Gauche, ParentPhase, true, true, false, w.Number).Value).Distinct().ToList().Count > 1)
                {
                    AddError(null, "DallePanel3D.SolNonUniforme");
                }

                // The comparison follows the project's elevation or depth convention. Only the
                // first wall above which the slab base lies is reported; the loop then stops.
                foreach (WallStructure wall in structureWalls)
                {
                    if (!SoilHelper.Point1EstEnDessousOuMemeNiveauQuePoint2(niveauBaseDalle, ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(EnumCoteParoi.Gauche, ParentPhase, true, true, false, wall.Number), typeProjetCotesProfondeurs))
                    {
                        this.AddError(this.NiveauBaseDalle, "ActionRadier.HorsSol");
                        break;
                    }
                }
            }
            return !this.HasError;
        }
    }
}
