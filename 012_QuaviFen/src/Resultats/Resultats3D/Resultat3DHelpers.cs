/*
 * Builds a table of anchor efforts for one action type, with one row per phase and one column per
 * action. GetAnchorResultsDataTable walks the phases in branch-hierarchy order and the actions of
 * the requested type. For each cell it first asks IsActionDeactivatedAtPhase whether the action is
 * switched off, and shows "-" if so. Otherwise GetEffortAncrage picks the tirant or liaison lookup
 * by action type. Those lookups read the phase's 3D result lists through the action's mesher
 * kernel reference and return display text, or null when nothing is found.
 */
using QuaviFen.Actions;
using QuaviFen.ConvertibleData;
using QuaviFen.Resultats.Services;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace QuaviFen.Resultats.Resultats3D
{
    public static class Resultat3DHelpers
    {
        public static DataTable GetAnchorResultsDataTable(Project activeProject, EnumActions typeAction)
        {
            var phases = activeProject.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy();
            // The first phase of the ordered list gets no row; this call throws if the list is
            // empty.
            phases.RemoveAt(0);

            var actions = ActionHelper.GetAllActionsOfType(activeProject.DonneesProjet1.Phasage, typeAction, true);
            // With no action of this type the caller gets null, not an empty table.
            if (!actions.Any())
                return null;

            string unitLabel = activeProject.GetUnitLabel(EnumDataType.Effort, false);
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Phase", typeof(string));

            // Add dynamic columns for each action
            foreach (var action in actions)
            {
                var column = dataTable.Columns.Add($"{typeAction.LocalizedString()}_{action.NumeroAction}", typeof(string));
                // The caption puts the display name and the effort unit on two lines.
                column.Caption = action.DisplayName + "\r\n" + "[" + unitLabel + "]";
            }


            // Add rows for each phase
            foreach (var phase in phases)
            {
                var row = dataTable.NewRow();
                row["Phase"] = phase.NomPhasePourOnglet;
                foreach (var action in actions)
                {
                    var effortKey = $"{typeAction.LocalizedString()}_{action.NumeroAction}";
                    //check activation
                    if (IsActionDeactivatedAtPhase(action, phase))
                    {
                        row[effortKey] = "-";
                        continue;
                    }

                    string effortText = GetEffortAncrage(phase, action);
                    // A null effort covers missing results, an out-of-range kernel reference or a
                    // caught exception, and is shown as "0".
                    row[effortKey] = effortText ?? "0";
                }

                dataTable.Rows.Add(row);
            }

            return dataTable;
        }

        /// <summary>
        /// Scans the actions active at the phase and stops as soon as one marks the action active.
        /// A direct identifier match marks it active. An activation entry whose ActionOriginelle
        /// matches marks it active unless its type is Desactiver. For example, in [Desactiver entry
        /// for A, A] the first entry sets false and the second sets true, so A is not deactivated.
        /// </summary>
        private static bool IsActionDeactivatedAtPhase(KReaAction action, Phase currentPhase)
        {
            //go through all activated/deactivated and check if it is there
            var parentPhases = ActionHelper.GetActionsActivesAtPhase(action.TypeAction, currentPhase, true, null);
            var actionIsActive = false;
            var k = 0;
            while (!actionIsActive && k < parentPhases.Count)
            {
                var actionOnParentPhase = parentPhases[k];
                k++;
                if (action.Identifiant == actionOnParentPhase.Identifiant)
                {
                    actionIsActive = true;
                    continue;
                }

                if (actionOnParentPhase is ActionDesactivable actionActiver && actionActiver.TypeActivation != EnumActiverDesactiver.Aucun
                                                                            && actionActiver.ActionOriginelle.Identifiant == action.Identifiant)
                {
                    actionIsActive = actionActiver.TypeActivation != EnumActiverDesactiver.Desactiver;
                }
            }
            return !actionIsActive;
        }

        private static string GetEffortAncrage(Phase phase, KReaAction action)
        {
            //need to get the load type
            switch (action.TypeAction)
            {
                case EnumActions.ActionTirantScelle3D:
                    return GetTirantEffortInPhase(action, phase);
                case EnumActions.ActionButon3D:
                    return GetLaisonEffortInPhase(action, phase, true);
                case EnumActions.ActionTirantLiaison3D:
                    return GetLaisonEffortInPhase(action, phase);
                default:
                    // Any other action type throws, and GetAnchorResultsDataTable does not catch
                    // it.
                    throw new ArgumentOutOfRangeException(nameof(action));
            }
        }

        private static string GetLaisonEffortInPhase(KReaAction butonAction, Phase phase, bool needInversion = false)
        {
            if (phase.Resultats3D?.LiaisonsEfforts == null) return null;

            var project = phase.ParentPhasage.ParentDonneesProjet.ParentProject;
            try
            {
                var mesherResults = project.Structure3D.MeshResults;
                var actionResults = mesherResults.ActionGeometries;
                if (mesherResults != null)
                {
                    var ancrageKernel = actionResults.GetActionKernelRef(butonAction);
                    // Kernel references are 1-based, so the valid range is 1 to Count. For
                    // example, a reference of 3 with five entries reads index 2.
                    if (ancrageKernel > 0 && ancrageKernel <= phase.Resultats3D.LiaisonsEfforts.Count)
                    {
                        ResultDataStruct data = phase.Resultats3D.LiaisonsEfforts[ancrageKernel - 1].ForceX;
                        // The ForceX value is rebuilt as convertible effort data so that its
                        // display text follows the project units.
                        ConvertibleData.Data convertibleData = DataHelper.GetInitializedData(null, data.Name, data.ValueForChartControl, EnumDataType.Effort, data.IsPerLinearUnitData);
                        // Strut (buton) efforts come in with the opposite sign, so the value is
                        // negated before display.
                        if (needInversion) convertibleData.Value *= -1;
                        return convertibleData.DisplayValue;
                    }
                }
            }
            catch
            {
                // Any failure while reading mesher results yields null, so the cell shows "0".
                return null;
            }

            return null;
        }

        private static string GetTirantEffortInPhase(KReaAction tirantAction, Phase phase)
        {
            if (phase.Resultats3D?.TirantsForces == null) return null;

            var project = phase.ParentPhasage.ParentDonneesProjet.ParentProject;
            try
            {
                var mesherResults = project.Structure3D.MeshResults;
                var actionResults = mesherResults.ActionGeometries;
                if (mesherResults != null)
                {
                    var ancrageKernel = actionResults.GetActionKernelRef(tirantAction);
                    if (ancrageKernel > 0 && ancrageKernel <= phase.Resultats3D.TirantsForces.Count)
                    {
                        // Uses the same 1-based lookup as the liaison path, but returns ForceKn's
                        // own display text without unit conversion or sign change.
                        TirantsForce effortsAnchor = phase.Resultats3D.TirantsForces[ancrageKernel - 1];
                        ResultDataStruct data = effortsAnchor.ForceKn;
                        return data.DisplayValue;
                    }
                }
            }
            catch 
            {
                return null;
            }

            return null;
        }
    }
}
