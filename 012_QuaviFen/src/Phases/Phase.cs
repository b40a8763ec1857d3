using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using QuaviFen.Actions;
using QuaviFen.ConvertibleData;
using QuaviFen.Resultats;

namespace QuaviFen
{
    /// <summary>
    /// Phase du phasage d'un écran : ses actions et, après calcul, ses résultats ELS et ELU.
    /// Les phases forment un arbre (branches) par PreviousPhaseID ; la phase initiale n'a pas de parent.
    /// </summary>
    public class Phase
    {
        /// <summary>
        /// Nature de la phase pour les vérifications ELU
        /// </summary>
        public enum EnumNaturePhase
        {
            Durable,
            Transitoire,
            Accidentelle,
            Sismique
        }

        public Phase()
        {
            Identifiant = Guid.NewGuid();
            Actions = new List<KReaAction>();
            ResultatsELS = new ResultatsELS();
            ResultatsELU = new ResultatsELU();
        }

        public Phase(Phasage parentPhasage) : this()
        {
            ParentPhasage = parentPhasage;
        }

        public Guid Identifiant { get; set; }

        /// <summary>
        /// Identifiant de la phase mère (vide pour la phase initiale)
        /// </summary>
        public Guid PreviousPhaseID { get; set; }

        public int NumeroPhase { get; set; }

        public string NomPhase { get; set; }

        /// <summary>
        /// Nom saisi par l'utilisateur
        /// </summary>
        [XmlIgnore]
        public string NomPhaseSaisi { get { return NomPhase; } set { NomPhase = value; } }

        /// <summary>
        /// Nom affiché dans les onglets : branche et numéro dans la branche s'il y a plusieurs branches
        /// </summary>
        [XmlIgnore]
        public string NomPhasePourOnglet
        {
            get { return string.IsNullOrEmpty(BranchName) ? NomPhase : $"{BranchName}{PhaseNumberInBranch} {NomPhase}"; }
        }

        [XmlIgnore]
        public string BranchName { get; set; }

        [XmlIgnore]
        public int PhaseNumberInBranch { get; set; }

        public bool EstDynamique { get; set; }

        public bool Enveloppe { get; set; }

        public bool EcranConsole { get; set; }

        public bool EcranAncre { get; set; }

        public bool IsAccidental { get; set; }

        public EnumNaturePhase NaturePhase { get; set; }

        public List<KReaAction> Actions { get; set; }

        [XmlIgnore]
        public Phasage ParentPhasage { get; set; }

        [XmlIgnore]
        public ResultatsELS ResultatsELS { get; set; }

        [XmlIgnore]
        public ResultatsELU ResultatsELU { get; set; }

        /// <summary>
        /// La phase initiale ne peut être ni dynamique ni en console
        /// </summary>
        [XmlIgnore]
        public bool CanSetDynamique { get { return IndexInOrderedPhaseList > 0; } }

        [XmlIgnore]
        public bool CanSetEcranConsole { get { return IndexInOrderedPhaseList > 0; } }

        /// <summary>
        /// Rang de la phase dans la liste ordonnée du phasage
        /// </summary>
        [XmlIgnore]
        public int IndexInOrderedPhaseList
        {
            get { return ParentPhasage == null ? -1 : ParentPhasage.GetPhasesOrderedByBranchHierarchy().IndexOf(this); }
        }

        /// <summary>
        /// Rang de la phase dans la liste brute du phasage
        /// </summary>
        [XmlIgnore]
        public int IndexInPhasageList
        {
            get { return ParentPhasage == null ? -1 : ParentPhasage.Phases.IndexOf(this); }
        }

        /// <summary>
        /// Phase mère (null pour la phase initiale)
        /// </summary>
        [XmlIgnore]
        public Phase PreviousPhase
        {
            get { return ParentPhasage?.Phases.FirstOrDefault(p => p.Identifiant == PreviousPhaseID && p != this); }
        }

        /// <summary>
        /// Phases filles : directes si directOnly, sinon toute la descendance
        /// </summary>
        public List<Phase> GetChildren(bool directOnly)
        {
            List<Phase> children = ParentPhasage == null ? new List<Phase>() : ParentPhasage.Phases.Where(p => p.PreviousPhaseID == Identifiant && p != this).ToList();
            if (directOnly) return children;
            List<Phase> all = new List<Phase>(children);
            foreach (Phase child in children) all.AddRange(child.GetChildren(false));
            return all;
        }

        /// <summary>
        /// Phases mères de la phase initiale jusqu'à la phase (incluse si demandé), dans l'ordre
        /// </summary>
        public List<Phase> GetAllParentPhases(bool includeThis = true)
        {
            List<Phase> parents = new List<Phase>();
            Phase current = includeThis ? this : PreviousPhase;
            while (current != null && !parents.Contains(current))
            {
                parents.Insert(0, current);
                current = current.PreviousPhase;
            }
            return parents;
        }

        /// <summary>
        /// Vrai si la phase a des résultats ELS (et ELU si demandés)
        /// </summary>
        public bool HasResults(bool withElu)
        {
            bool hasEls = ResultatsELS != null && ResultatsELS.LignesResultats.Count > 0;
            return withElu ? hasEls && ResultatsELU != null && ResultatsELU.LignesResultats.Count > 0 : hasEls;
        }

        public bool IsMelWithSsimResult()
        {
            return ActionHelper.IsMelWithSsimResult(this);
        }

        /// <summary>
        /// Vrai si la phase porte une action de ce type (de ce côté), autre que l'action exclue
        /// </summary>
        public bool ExisteAction(EnumActions type, EnumCoteParoi? cote = null, KReaAction exclude = null)
        {
            return Actions.Any(a => a.TypeAction == type && a != exclude && (cote == null || a.CoteApplication == cote.Value));
        }

        /// <summary>
        /// Action suivante dans la phase (null après la dernière)
        /// </summary>
        public KReaAction GetActionAfter(KReaAction action)
        {
            int index = Actions.IndexOf(action);
            return index >= 0 && index + 1 < Actions.Count ? Actions[index + 1] : null;
        }

        public int GetActionIndexByGUID(Guid identifiant)
        {
            return Actions.FindIndex(a => a.Identifiant == identifiant);
        }

        /// <summary>
        /// Niveau de la nappe d'un côté à cette phase
        /// </summary>
        public Data GetNiveauNappe(EnumCoteParoi cote)
        {
            return ParentPhasage.ParentDonneesProjet.GetNiveauNappe(IndexInOrderedPhaseList, cote);
        }
    }
}
