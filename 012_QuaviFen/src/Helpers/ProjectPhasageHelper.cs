/*
 * Cuts the project's phase tree into envelopes, each a start phase and an end phase, and expands
 * an envelope back into its phases; both methods walk the chain returned by
 * GetAllParentPhases(true).
 */
using QuaviFen.DonneesInitiales;
namespace QuaviFen.Helpers;

public static class ProjectPhasageHelper
{
    public static List<Phase> GetEnveloppePhases(Enveloppe selectedEnv)
    {
        List<Phase> phases = selectedEnv.End.GetAllParentPhases(true);
        // If Start is not in the chain, IndexOf gives -1, the loop never runs and the whole chain
        // is returned; otherwise every entry before Start is removed, so the list begins at Start.
        int indexStart = phases.IndexOf(selectedEnv.Start);
        for (int i = 0; i < indexStart; i++)
        {
            phases.RemoveAt(0);
        }

        return phases;
    }

    /// <summary>
    /// Détermine les enveloppes du projet.
    /// </summary>
    /// <returns></returns>
    public static List<Enveloppe> GetProjectEnveloppes(Project project)
    {
        List<Enveloppe> enveloppes = [];
        foreach (Phase? endPhase in project.DonneesProjet1.Phasage.Phases.Where((Phase p) => p.GetChildren(true).Count == 0).ToList())
        {
            // Récupère les phases parents de la phase "terminale" ( sans enfants )
            // en excluant la phase racine ( du type 0 - Indéfinie)
            List<Phase> parentList = endPhase.GetAllParentPhases(true);
            if (parentList.Count > 2)
            {
                // Phase de début de l'enveloppe
                Phase startPhase = parentList[1];
                // Index 0 is skipped and the last entry is never tested; for example [root, A, B
                // flagged, C, leaf] yields (A, B), then start moves to C, and the final add gives
                // (C, leaf).
                for (int indexEnveloppe = 2; indexEnveloppe < parentList.Count - 1; indexEnveloppe++)
                {
                    if (parentList[indexEnveloppe].Enveloppe)
                    {
                        enveloppes.Add(new Enveloppe(startPhase, parentList[indexEnveloppe]));
                        startPhase = parentList[indexEnveloppe + 1];
                    }
                }

                enveloppes.Add(new Enveloppe(startPhase, endPhase));
            }
        }

        return enveloppes;
    }
}
