using QuaviFen.Actions.Actions3D;
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;
using QuaviFen.Helpers;
using static QuaviFen.Project;

namespace QuaviFen.Actions
{
    public class ActionSoilLevelHelper
    {
        private readonly KReaAction _action;
        private EnumEcran _lastwall;

        /// <summary>
        /// Records the base wall at creation so a later wall change can be detected.
        /// </summary>
        public ActionSoilLevelHelper(KReaAction action)
        {
            _action = action;
            _lastwall = action.GetNumEcran();
        }

        /// <summary>
        /// Always calls setValue exactly once, with either a recomputed level or actualValue
        /// unchanged.
        /// </summary>
        public void SetNewSoilLevelIfChanged(Action<Data> setValue, Data actualValue, EnumCoteParoi newSide, IReadOnlyList<int> selectedWalls = null)
        {
            // The soil level only has to change when:
            //  - the side has changed
            //  - the base wall has changed (double wall project)
            //  - for distributed actions, the set of applied walls has changed
            if (_action.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                // For a double wall project, the soil level is for the base wall currently.
                EnumEcran thisWall = _action.GetNumEcran();
                // A base wall change always recomputes the level from the action's current side
                // and skips the side and selection checks.
                if (thisWall != _lastwall)
                {
                    // Actions data have a soil level local to their base wall.
                    Data level = _action.ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(_action.CoteApplication, _action.ParentPhase, true, true, false);
                    setValue.Invoke(level);
                    _lastwall = thisWall;
                    return;
                }
            }

            bool wallSelectionChanged = false;
            if (_action is IChoiceMultipleScreen choiceMultipleScreenAction)
            {
                // Requires selectedWalls to be non-null for multi-wall actions. Count plus
                // containment treats the selection as a set, so a reorder of the same walls counts
                // as unchanged.
                if (choiceMultipleScreenAction.NumerosEcrans.Count != selectedWalls.Count)
                {
                    wallSelectionChanged = true;
                }
                else
                {
                    foreach (int num in choiceMultipleScreenAction.NumerosEcrans)
                    {
                        if (!selectedWalls.Contains(num))
                        {
                            wallSelectionChanged = true;
                            break;
                        }
                    }
                }
            }

            if (newSide != _action.CoteApplication || wallSelectionChanged)
            {
                Data level = GetNiveauSolToitForWalls(newSide, selectedWalls);
                setValue.Invoke(level);
            }
            else
            {
                setValue.Invoke(actualValue);
            }
        }

        // Wraps around
        //      DonneesProjet.GetNiveauSolToit(side, ParentPhase, true, true, false)
        // or calls it for each set selected wall number and select the highest among
        // the results.
        internal Data GetNiveauSolToitForWalls(EnumCoteParoi side, IReadOnlyList<int> selectedWalls)
        {
            DonneesProjet dp = _action.ParentPhase.ParentPhasage.ParentDonneesProjet;
            // Fallback in case there wasn't enough info about which walls to use.
            if (selectedWalls is null || selectedWalls.Count == 0)
            {
                return dp.GetNiveauSolToit(side, _action.ParentPhase, true, true, false);
            }

            // In the case of the action applied to multiple walls, a same unit is applied to all.
            // We thus set it to the highest one.
            EnumTypeProjetCotesProfondeurs type = dp.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs;
            return SelectNiveauLePlusHaut(selectedWalls.Select((numEcran) => dp.GetNiveauSolToit(side, _action.ParentPhase, true, true, false, numEcran)), type);
        }

        /// <summary>
        /// Skips null or void levels; returns null if none is usable. Comparison depends on the
        /// project's elevation or depth convention, so "highest" is not simply the largest number.
        /// </summary>
        public static Data SelectNiveauLePlusHaut(IEnumerable<Data> niveaux, EnumTypeProjetCotesProfondeurs typeProjet)
        {
            Data retour = null;
            foreach (Data niveau in niveaux)
            {
                if (DataHelper.IsNullOrVoid(niveau))
                {
                    continue;
                }

                // Strictly above only, so on ties the earliest level is kept.
                if (retour is null || SoilHelper.Point1EstAuDessusDePoint2(niveau, retour, typeProjet))
                {
                    retour = niveau;
                }
            }

            return retour;
        }
    }
}
