using System.Collections.Generic;
using System.Linq;

namespace QuaviFen.CasDeCharges
{
    /// <summary>
    /// Famille de charges (les actions combinables d'une famille sont pondérées ensemble)
    /// </summary>
    public class Famille
    {
        public int Numero { get; set; }

        public string Nom { get; set; }
    }

    /// <summary>
    /// Combinaison de charges
    /// </summary>
    public class Combinaison
    {
        /// <summary>
        /// Une action combinable doit appartenir à une famille du projet quand les combinaisons sont actives
        /// </summary>
        public static bool CheckCombinableFieldsIntegrity(QuaviFen.Actions.ICombinable action, Project project)
        {
            TableauCombinaisons combinaisons = project.ProjectOptions.CombinaisonsDeCharges;
            if (combinaisons == null || !combinaisons.IsEnabled) return true;
            return action.Familly != null && combinaisons.Familles.Exists(f => f.Numero == action.Familly.Numero);
        }

        public int Numero { get; set; }

        public string Nom { get; set; }
    }

    /// <summary>
    /// Ligne du tableau pour une phase (numérotée à partir de 1) : les numéros des combinaisons demandées
    /// </summary>
    public class TableauPhasageRow
    {
        public TableauPhasageRow()
        {
            CombinaisonsDemandees = new List<int>();
        }

        public int NumPhase { get; set; }

        public List<int> CombinaisonsDemandees { get; set; }
    }

    /// <summary>
    /// Combinaisons de charges du projet et combinaisons demandées par phase
    /// </summary>
    public class TableauCombinaisons
    {
        public TableauCombinaisons()
        {
            Familles = new List<Famille>();
            Combinaisons = new List<Combinaison>();
            PhasageCombinaisons = new List<TableauPhasageRow>();
        }

        public bool IsEnabled { get; set; }

        public List<Famille> Familles { get; set; }

        public List<Combinaison> Combinaisons { get; set; }

        public List<TableauPhasageRow> PhasageCombinaisons { get; set; }

        public List<Famille> GetListeFamilles()
        {
            return Familles;
        }

        /// <summary>
        /// Ajoute la ligne d'une nouvelle phase
        /// </summary>
        public void AddPhase()
        {
            PhasageCombinaisons.Add(new TableauPhasageRow { NumPhase = PhasageCombinaisons.Count + 1 });
        }

        /// <summary>
        /// Combinaisons demandées pour la phase (la phase initiale 0 n'en a pas)
        /// </summary>
        public List<Combinaison> GetCombinaisonsDemandeesForPhase(int numeroPhase)
        {
            TableauPhasageRow row = PhasageCombinaisons.FirstOrDefault(r => r.NumPhase == numeroPhase);
            if (row == null) return new List<Combinaison>();
            return row.CombinaisonsDemandees.Select(n => Combinaisons.FirstOrDefault(c => c.Numero == n)).Where(c => c != null).ToList();
        }

        /// <summary>
        /// Numéro de la phase de calcul d'une combinaison : les phases de combinaison suivent les phases du
        /// phasage (0 à PhasageCombinaisons.Count), dans l'ordre des phases puis des combinaisons demandées
        /// </summary>
        public int GetNumeroPhaseCombinaison(int numeroPhase, Combinaison combinaison)
        {
            int numero = PhasageCombinaisons.Count + 1;
            foreach (TableauPhasageRow row in PhasageCombinaisons.OrderBy(r => r.NumPhase))
            {
                List<Combinaison> demandees = GetCombinaisonsDemandeesForPhase(row.NumPhase);
                if (row.NumPhase == numeroPhase)
                    return numero + demandees.FindIndex(c => c.Numero == combinaison.Numero);
                numero += demandees.Count;
            }
            return -1;
        }

        /// <summary>
        /// Contrôle des références après lecture : une ligne par phase, numérotées 1..n
        /// </summary>
        public bool CheckAndRestoreReferences()
        {
            bool ok = true;
            for (int i = 0; i < PhasageCombinaisons.Count; i++)
            {
                if (PhasageCombinaisons[i].NumPhase != i + 1)
                {
                    PhasageCombinaisons[i].NumPhase = i + 1;
                    ok = false;
                }
            }
            return ok;
        }
    }
}
