using System.Collections.Generic;
using System.Xml.Serialization;
using QuaviFen.Actions;
using QuaviFen.Resultats;

namespace QuaviFen
{
    /// <summary>
    /// Phase du phasage d'un écran : ses actions et, après calcul, ses résultats ELS et ELU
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

        public EnumNaturePhase NaturePhase { get; set; }

        public Phase()
        {
            Actions = new List<KReaAction>();
            ResultatsELS = new ResultatsELS();
            ResultatsELU = new ResultatsELU();
        }

        public int NumeroPhase { get; set; }

        public string NomPhase { get; set; }

        public bool EstDynamique { get; set; }

        public bool Enveloppe { get; set; }

        public List<KReaAction> Actions { get; set; }

        [XmlIgnore]
        public Phasage ParentPhasage { get; set; }

        [XmlIgnore]
        public ResultatsELS ResultatsELS { get; set; }

        [XmlIgnore]
        public ResultatsELU ResultatsELU { get; set; }

        /// <summary>
        /// Rang de la phase dans la liste ordonnée du phasage
        /// </summary>
        [XmlIgnore]
        public int IndexInOrderedPhaseList
        {
            get { return ParentPhasage == null ? -1 : ParentPhasage.GetPhasesOrderedByBranchHierarchy().IndexOf(this); }
        }

        /// <summary>
        /// Phase précédente dans la liste ordonnée (null pour la première)
        /// </summary>
        [XmlIgnore]
        public Phase PreviousPhase
        {
            get
            {
                int index = IndexInOrderedPhaseList;
                return index > 0 ? ParentPhasage.GetPhasesOrderedByBranchHierarchy()[index - 1] : null;
            }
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
    }
}
