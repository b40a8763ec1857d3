using System;
using System.Collections.Generic;
using System.Linq;
using QuaviFen.Actions;
using QuaviFen.DonneesInitiales;
using QuaviFen.Resultats;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Recherche d'actions dans le phasage
    /// </summary>
    public static class ActionHelper
    {
        /// <summary>
        /// Vrai si la phase porte une action de ce type de ce côté (autre que l'action exclue)
        /// </summary>
        public static bool ExisteAction(Phase phase, EnumActions type, EnumCoteParoi cote, KReaAction exclude = null)
        {
            return phase != null && phase.ExisteAction(type, cote, exclude);
        }

        /// <summary>
        /// Actions d'un type portées par une phase
        /// </summary>
        public static List<KReaAction> GetListeDesActionsDuType(Phase phase, EnumActions type)
        {
            return phase == null ? new List<KReaAction>() : phase.Actions.Where(a => a.TypeAction == type).ToList();
        }

        /// <summary>
        /// Toutes les actions d'un type du phasage
        /// </summary>
        public static List<KReaAction> GetAllActionsOfType(Phasage phasage, EnumActions type, bool onlyEnabled)
        {
            return phasage.GetAllActionsOfType(type, onlyEnabled);
        }

        /// <summary>
        /// Action du phasage par son identifiant
        /// </summary>
        public static KReaAction GetActionInPhasageByGUID(Phasage phasage, Guid identifiant)
        {
            return phasage.Phases.SelectMany(p => p.Actions).FirstOrDefault(a => a.Identifiant == identifiant);
        }

        /// <summary>
        /// Actions d'un type des phases mères de la phase (la phase comprise si demandé), dans l'ordre des phases
        /// </summary>
        public static List<KReaAction> GetAllActionsOfTypeAtPhase(EnumActions type, Phase atPhase, bool includeConsolidationAction)
        {
            if (atPhase == null) return new List<KReaAction>();
            List<Phase> phases = atPhase.GetAllParentPhases(includeConsolidationAction);
            return phases.SelectMany(p => p.Actions).Where(a => a.TypeAction == type).ToList();
        }

        /// <summary>
        /// Actions d'un type de la phase initiale jusqu'à la phase
        /// </summary>
        public static List<KReaAction> GetActionsFromInitialPhaseToPhase(EnumActions type, Phase atPhase, bool includeAtPhase, bool onlyActive, bool includeInitial)
        {
            List<KReaAction> actions = onlyActive
                ? GetActionsActivesAtPhase(type, atPhase, includeAtPhase, null)
                : GetAllActionsOfTypeAtPhase(type, atPhase, includeAtPhase);
            if (!includeInitial && atPhase?.ParentPhasage?.InitialPhase != null)
                actions.RemoveAll(a => a.ParentPhase == atPhase.ParentPhasage.InitialPhase);
            return actions;
        }

        /// <summary>
        /// Actions d'un type actives à une phase : activées dans une phase mère (ou la phase si checkCurrent)
        /// et ni désactivées ni remplacées depuis ; l'action exclue n'est pas rendue
        /// </summary>
        public static List<KReaAction> GetActionsActivesAtPhase(EnumActions type, Phase atPhase, bool checkCurrent, KReaAction exclude)
        {
            List<KReaAction> actives = new List<KReaAction>();
            if (atPhase == null) return actives;
            foreach (KReaAction action in GetAllActionsOfTypeAtPhase(type, atPhase, checkCurrent))
            {
                if (action == exclude) continue;
                ActionDesactivable desactivable = action as ActionDesactivable;
                if (desactivable != null && desactivable.TypeActivation != EnumActiverDesactiver.Activer)
                {
                    actives.RemoveAll(a => a.Identifiant == desactivable.GuidActionDesactive);
                    if (desactivable.TypeActivation == EnumActiverDesactiver.Modifier) actives.Add(action);
                }
                else
                {
                    actives.Add(action);
                }
            }
            return actives;
        }

        /// <summary>
        /// Action des coefficients MEL active à la phase (null si aucune)
        /// </summary>
        public static ActionCoefficientMEL GetActionMEL(Phase phase)
        {
            return GetAllActionsOfTypeAtPhase(EnumActions.CoefficientMEL, phase, true).OfType<ActionCoefficientMEL>().LastOrDefault();
        }

        /// <summary>
        /// Vrai si la phase est en console avec la méthode MEL et des résultats SSIM
        /// </summary>
        public static bool IsMelWithSsimResult(Phase phase)
        {
            ActionCoefficientMEL mel = phase == null ? null : GetActionMEL(phase);
            return phase != null && phase.EcranConsole && mel != null && mel.CalculMEL == ActionCoefficientMEL.EnumCalculMEL.KZT;
        }

        /// <summary>
        /// Vrai si la structure 3D du projet de l'action a le calcul thermique activé
        /// </summary>
        public static bool IsThermalEnabled(KReaAction action)
        {
            Project project = action?.ParentPhase?.ParentPhasage?.ParentDonneesProjet?.ParentProject;
            return project?.Structure3D != null && project.Structure3D.IsThermalActivated;
        }

        /// <summary>
        /// Ecrans de la structure 3D du projet de l'action
        /// </summary>
        public static List<WallStructure> GetStructureWalls(KReaAction action)
        {
            Project project = action?.ParentPhase?.ParentPhasage?.ParentDonneesProjet?.ParentProject;
            return project?.Structure3D == null ? new List<WallStructure>() : project.Structure3D.GetWalls();
        }
    }
}
