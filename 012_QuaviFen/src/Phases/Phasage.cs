using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using QuaviFen.Actions;
using QuaviFen.DonneesInitiales;

namespace QuaviFen
{
    /// <summary>
    /// Suite des phases d'un écran
    /// </summary>
    public class Phasage
    {
        public Phasage()
        {
            Phases = new List<Phase>();
        }

        public List<Phase> Phases { get; set; }

        [XmlIgnore]
        public DonneesProjet ParentDonneesProjet { get; set; }

        /// <summary>
        /// Phases dans l'ordre de calcul (ordre de la liste, numéros croissants)
        /// </summary>
        public List<Phase> GetPhasesOrderedByBranchHierarchy()
        {
            return Phases.OrderBy(p => p.NumeroPhase).ToList();
        }

        /// <summary>
        /// Toutes les actions d'un type, dans l'ordre des phases
        /// </summary>
        public List<KReaAction> GetAllActionsOfType(EnumActions type, bool onlyEnabled)
        {
            return GetPhasesOrderedByBranchHierarchy().SelectMany(p => p.Actions).Where(a => a.TypeAction == type).ToList();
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
        /// Rattache les phases et leurs actions à leurs parents après lecture du fichier
        /// </summary>
        public void UpdateReferences(DonneesProjet parent)
        {
            ParentDonneesProjet = parent;
            foreach (Phase phase in Phases)
            {
                phase.ParentPhasage = this;
                foreach (KReaAction action in phase.Actions) action.ParentPhase = phase;
            }
        }
    }
}
