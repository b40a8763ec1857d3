/*
 * Caquot surcharge for 3D projects, carrying the list of screens it applies to; an empty list
 * means every screen. Excavation or backfill never deactivates it. CheckInitial limits how this
 * type may appear in the first phase. CheckIntegrity copies the screen list from the originating
 * action, but only when the base check passes.
 */
using QuaviFen.ConvertibleData;
using System.Collections.Generic;

namespace QuaviFen.Actions.Actions3D
{
    public class ActionSurchargeCaquot3D : ActionSurchargeCaquotPhasage, IChoiceMultipleScreen
    {
        public List<int> NumerosEcrans { get; set; } = new List<int>();

        public ActionSurchargeCaquot3D()

        {
        }

        public bool EstTousLesEcrans { get { return this.NumerosEcrans.Count == 0; } }

        /// <summary>
        /// The action defaults to the right side before InitValues runs.
        /// </summary>
        public ActionSurchargeCaquot3D(Phase parentPhase) : base(parentPhase)
        {

            this.TypeAction = EnumActions.ActionSurchargeCaquot3D;
            this.CoteApplication = EnumCoteParoi.Droite;

            this.InitValues();
        }
        protected override bool IsDesactivatedByExcRemb()
        {
            return false;
        }
        /// <summary>
        /// Only the first phase in the ordered list is constrained, and any other phase passes at
        /// once. The action counts the other actions of this type in the initial phase, including
        /// consolidation actions, after removing itself from the list. Two or more others fail the
        /// check.
        /// </summary>
        public override bool CheckInitial()
        {
            bool checkOk = true;

            // Si c'est la phase initiale
            if (this.ParentPhase.IndexInOrderedPhaseList == 0)
            {
                // On compte le nombre d'actions de ce type dans la phase initiale. Il ne peut y en avoir que 1.
                List<KReaAction> actions = ActionHelper.GetAllActionsOfTypeAtPhase(EnumActions.ActionSurchargeCaquot3D, this.ParentPhase.ParentPhasage.InitialPhase, includeConsolidationAction: true);
                actions.Remove(this);
                if (actions.Count >= 2)
                {
                    checkOk = false;
                }
                else if (actions.Count == 1)
                {
                    // Si c'est une autre action, il faut vérifier que les deux actions ont même valeur de surcharge, même niveau d'application et que les natures sont identiques et l'application différente
                    ActionSurchargeCaquot3D actionCaquotExistante = (ActionSurchargeCaquot3D)actions[0];
                    if (actionCaquotExistante.ValeurSurcharge.Value == this.ValeurSurcharge.Value && actionCaquotExistante.NiveauApplication.Value == this.NiveauApplication.Value && actionCaquotExistante.NatureSurchargePermanenteVariable == this.NatureSurchargePermanenteVariable && !(actionCaquotExistante.CoteApplication == this.CoteApplication))
                    {
                        checkOk = true;
                    }
                    else
                    {
                        checkOk = false;
                    }
                }
                else
                {
                    checkOk = false;
                }
            }
      
            return checkOk;
        }
        /// <summary>
        /// The screen numbers are copied into a new list so that the original's list and this one
        /// stay independent.
        /// </summary>
        public override bool CheckIntegrity()
        {
            bool checkOk = base.CheckIntegrity();
            if (checkOk)
            {
                ActionSurchargeCaquot3D actionOriginelle = this.ActionOriginelle as ActionSurchargeCaquot3D;
                if (actionOriginelle != null)
                {
                    this.NumerosEcrans = new List<int>();
                    foreach (int numEcran in actionOriginelle.NumerosEcrans)
                    {
                        this.NumerosEcrans.Add(numEcran);
                    }
                }
            }

            return checkOk;
        }

    }
}
