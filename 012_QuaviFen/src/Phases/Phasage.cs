using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using QuaviFen.Actions;
using QuaviFen.DonneesInitiales;
using QuaviFen.Resultats;

namespace QuaviFen
{
    /// <summary>
    /// Suite des phases d'un écran. Les phases forment un arbre : chaque phase désigne sa mère par
    /// PreviousPhaseID ; la phase initiale (index 0 de la liste ordonnée) n'a pas de mère.
    /// </summary>
    public class Phasage
    {
        public Phasage()
        {
            Phases = new List<Phase>();
            ResultatsEnveloppesELS = new List<ResultatsELS>();
            ResultatsEnveloppesELU = new List<ResultatsELU>();
        }

        public Phasage(DonneesProjet parent) : this()
        {
            ParentDonneesProjet = parent;
        }

        public List<Phase> Phases { get; set; }

        [XmlIgnore]
        public DonneesProjet ParentDonneesProjet { get; set; }

        /// <summary>
        /// Enveloppes ELS (une par phase marquée enveloppe)
        /// </summary>
        [XmlIgnore]
        public List<ResultatsELS> ResultatsEnveloppesELS { get; set; }

        /// <summary>
        /// Enveloppes ELU (une par phase marquée enveloppe)
        /// </summary>
        [XmlIgnore]
        public List<ResultatsELU> ResultatsEnveloppesELU { get; set; }

        /// <summary>
        /// Phase sans mère
        /// </summary>
        [XmlIgnore]
        public Phase InitialPhase
        {
            get { return Phases.FirstOrDefault(p => p.PreviousPhase == null); }
        }

        /// <summary>
        /// Vrai si une phase a plusieurs filles
        /// </summary>
        [XmlIgnore]
        public bool HasSeveralBranches
        {
            get { return Phases.Any(p => p.GetChildren(true).Count > 1); }
        }

        /// <summary>
        /// Phases dans l'ordre de l'arbre : la phase initiale, puis chaque branche en profondeur, les filles dans l'ordre de la liste
        /// </summary>
        public List<Phase> GetPhasesOrderedByBranchHierarchy()
        {
            List<Phase> ordered = new List<Phase>();
            foreach (Phase root in Phases.Where(p => p.PreviousPhase == null))
            {
                AddWithChildren(root, ordered);
            }
            // Phases hors de l'arbre (mère inconnue) : à la suite, dans l'ordre de la liste
            ordered.AddRange(Phases.Where(p => !ordered.Contains(p)));
            return ordered;
        }

        private static void AddWithChildren(Phase phase, List<Phase> ordered)
        {
            if (ordered.Contains(phase)) return;
            ordered.Add(phase);
            foreach (Phase child in phase.GetChildren(true)) AddWithChildren(child, ordered);
        }

        /// <summary>
        /// Toutes les actions d'un type, dans l'ordre des phases ; sans les désactivations si onlyEnabled
        /// </summary>
        public List<KReaAction> GetAllActionsOfType(EnumActions type, bool onlyEnabled)
        {
            return GetPhasesOrderedByBranchHierarchy().SelectMany(p => p.Actions)
                .Where(a => a.TypeAction == type && !(onlyEnabled && a is ActionDesactivable d && d.TypeActivation == EnumActiverDesactiver.Desactiver))
                .ToList();
        }

        /// <summary>
        /// Actions d'un type des phases mères d'une phase (la phase comprise)
        /// </summary>
        public List<KReaAction> GetAllActionsOfTypeAtPhase(EnumActions type, Phase atPhase, bool includeAtPhase)
        {
            return ActionHelper.GetAllActionsOfTypeAtPhase(type, atPhase, includeAtPhase);
        }

        /// <summary>
        /// Actions d'un type actives à une phase
        /// </summary>
        public List<KReaAction> GetActionsActivesAtPhase(EnumActions type, Phase atPhase, bool checkCurrent, KReaAction exclude)
        {
            return ActionHelper.GetActionsActivesAtPhase(type, atPhase, checkCurrent, exclude);
        }

        /// <summary>
        /// Actions d'un type de la phase initiale jusqu'à la phase
        /// </summary>
        public List<KReaAction> GetActionsFromInitialPhaseToPhase(EnumActions type, Phase atPhase, bool includeAtPhase = true, bool onlyActive = false, bool includeInitial = true)
        {
            return ActionHelper.GetActionsFromInitialPhaseToPhase(type, atPhase, includeAtPhase, onlyActive, includeInitial);
        }

        /// <summary>
        /// Dernière action d'un type d'un côté, dans les phases mères jusqu'à la phase, autre que l'action exclue
        /// </summary>
        public KReaAction GetDerniereAction(EnumActions type, EnumCoteParoi cote, Phase atPhase, KReaAction exclude)
        {
            return ActionHelper.GetAllActionsOfTypeAtPhase(type, atPhase, true).LastOrDefault(a => a.CoteApplication == cote && a != exclude);
        }

        /// <summary>
        /// Numéro d'une action parmi les actions de son type, dans l'ordre des phases (à partir de 1)
        /// </summary>
        public int CalcActionNumber(Guid identifiant, EnumActions type)
        {
            List<KReaAction> actions = GetAllActionsOfType(type, false);
            return actions.FindIndex(a => a.Identifiant == identifiant) + 1;
        }

        /// <summary>
        /// Vrai si une action d'une phase suivante désactive ou modifie cette action
        /// </summary>
        public bool CheckIfActionIsDesactiveOrModify(KReaAction action)
        {
            return Phases.SelectMany(p => p.Actions).OfType<ActionDesactivable>()
                .Any(a => a != action && a.GuidActionDesactive == action.Identifiant && a.TypeActivation != EnumActiverDesactiver.Activer);
        }

        /// <summary>
        /// Contrôle de toutes les actions
        /// </summary>
        public bool CheckIntegrity()
        {
            bool ok = true;
            foreach (KReaAction action in GetPhasesOrderedByBranchHierarchy().SelectMany(p => p.Actions)) ok &= action.CheckIntegrity();
            return ok;
        }

        /// <summary>
        /// Déplace une phase d'un rang à un autre de la liste ordonnée
        /// </summary>
        public void MovePhase(int indexStart, int indexEnd)
        {
            List<Phase> ordered = GetPhasesOrderedByBranchHierarchy();
            Phase phase = ordered[indexStart];
            Phases.Remove(phase);
            Phase target = ordered[indexEnd];
            int rawIndex = Phases.IndexOf(target);
            Phases.Insert(indexEnd > indexStart ? rawIndex + 1 : rawIndex, phase);
        }

        /// <summary>
        /// Nomme les branches : la branche principale n'a pas de nom, les autres sont A, B... ; numéro de la phase dans sa branche
        /// </summary>
        public void UpdateBranchNames(Phase phase, string branchName, int numberInBranch, int branchCount)
        {
            if (phase == null) return;
            phase.BranchName = branchName;
            phase.PhaseNumberInBranch = numberInBranch;
            List<Phase> children = phase.GetChildren(true);
            for (int i = 0; i < children.Count; i++)
            {
                if (i == 0)
                    UpdateBranchNames(children[i], branchName, numberInBranch + 1, branchCount);
                else
                {
                    branchCount++;
                    UpdateBranchNames(children[i], branchName + (char)('A' + (branchCount - 1) % 26), 1, branchCount);
                }
            }
        }

        /// <summary>
        /// Reprend les phases marquées enveloppe d'un autre phasage (même rang)
        /// </summary>
        public void ImportAskedEnv(Phasage source)
        {
            for (int i = 0; i < Phases.Count && i < source.Phases.Count; i++) Phases[i].Enveloppe = source.Phases[i].Enveloppe;
        }

        /// <summary>
        /// Enveloppes : pour chaque phase marquée enveloppe, au niveau de chaque ligne, la ligne de plus grand moment
        /// des phases depuis la précédente enveloppe
        /// </summary>
        public void UpdateResultatsEnveloppes(EnumTypeVerification type)
        {
            List<Phase> ordered = GetPhasesOrderedByBranchHierarchy();
            int first = 1;
            for (int i = 1; i < ordered.Count; i++)
            {
                if (!ordered[i].Enveloppe) continue;
                List<Phase> group = ordered.GetRange(first, i - first + 1);
                if (type == EnumTypeVerification.ELS)
                {
                    ResultatsELS env = new ResultatsELS();
                    env.LignesResultats.AddRange(group.SelectMany(p => p.ResultatsELS.LignesResultats)
                        .GroupBy(l => l.Niveau.Value)
                        .Select(g => g.OrderByDescending(l => Math.Abs(l.ValeurCaracteristiqueMomentFlechissant.Value)).First()));
                    env.CalculeMinMax();
                    ResultatsEnveloppesELS.Add(env);
                }
                else
                {
                    ResultatsELU env = new ResultatsELU();
                    env.LignesResultats.AddRange(group.Where(p => p.ResultatsELU != null).SelectMany(p => p.ResultatsELU.LignesResultats)
                        .GroupBy(l => l.Niveau.Value)
                        .Select(g => g.OrderByDescending(l => Math.Abs(l.ValeurCalculMomentFlechissant.Value)).First()));
                    env.CalculeMinMax();
                    env.UpdateMinMaxValeurCalcul();
                    ResultatsEnveloppesELU.Add(env);
                }
                first = i + 1;
            }
        }

        /// <summary>
        /// Rattache de nouveau les actions (dont celles créées automatiquement) à leur phase
        /// </summary>
        public void UpdateActionsAutomatiques()
        {
            InitSource();
        }

        /// <summary>
        /// Inverse les côtés de toutes les actions
        /// </summary>
        public void InverseAction()
        {
            foreach (KReaAction action in Phases.SelectMany(p => p.Actions)) action.InverseAction();
        }

        /// <summary>
        /// Transpose les cotes de toutes les actions
        /// </summary>
        public void Transpose(double refValue)
        {
            foreach (KReaAction action in Phases.SelectMany(p => p.Actions)) action.Transpose(refValue);
        }

        /// <summary>
        /// Rattache les phases et leurs actions à leurs parents
        /// </summary>
        public void InitSource()
        {
            foreach (Phase phase in Phases)
            {
                phase.ParentPhasage = this;
                foreach (KReaAction action in phase.Actions) action.ParentPhase = phase;
            }
        }
    }
}
