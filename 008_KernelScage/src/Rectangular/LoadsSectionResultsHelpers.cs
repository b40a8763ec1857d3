using Common;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using UnitsNet;

namespace KernelScage.Rectangular;

/// <summary>
/// Keeps the calculation levels of every phase aligned so that the same index refers to the same
/// level in each phase.
/// </summary>
internal static class LoadsSectionResultsHelpers
{
    /// <summary>
    /// Levels are taken to run from top to bottom, so the first level below item1 marks where a new
    /// entry must go. Levels closer than Constants.ToleranceDouble metres count as the same level.
    /// </summary>
    public static void InsertLevel(Length item1, IPhaseResult phaseResult, bool duplicateExistingLevel = false)
    {
        if (phaseResult.LoadResults.Any(n => Math.Abs(n.Loads.Level.Meters - item1.Meters) < Constants.ToleranceDouble))
        {
            if (duplicateExistingLevel)
            {
                var item = phaseResult.LoadResults.FindFirst(n => Math.Abs(n.Loads.Level.Meters - item1.Meters) < Constants.ToleranceDouble);
                // The copy goes just before the matching level, so the list length grows by one
                // and every later index moves down.
                phaseResult.LoadResults.Insert(phaseResult.LoadResults.IndexOf(item),
                    new LoadsSectionResults(item)); //duplique l'existant, normalement le duplicata doit etre juste effectué après le niveau dupliqué
            }
            return;
        }

        // FindFirst over a descending list gives the nearest level below item1.
        var bottomLevel = phaseResult.LoadResults.FindFirst(n => n.Loads.Level.Meters < item1.Meters); //bottom level still contain is finel offset	

        if (bottomLevel is null)
            return;

        int bottomLevelIndex = phaseResult.LoadResults.IndexOf(bottomLevel);

        // An index of 0 means item1 lies above every level of this phase, so no level can be
        // interpolated from above and nothing is inserted.
        if (bottomLevelIndex == 0)
            return; //we are under the lowest level of the added phase: no need to insert result for this level

        var refLevel = phaseResult.LoadResults[bottomLevelIndex - 1];

        // Linear ratio between the level above and the level below. Example: above at 2 m, below
        // at 0 m, new level at 1.5 m gives (1.5-2)/(0-2) = 0.25, so each value is 25 % of the way
        // from the upper one to the lower one.
        var slope = (item1.Meters - refLevel.Loads.Level.Meters) / (bottomLevel.Loads.Level.Meters - refLevel.Loads.Level.Meters);

        var newBending = new LoadsSectionResults
        {
            Loads =
            {
                Level = item1,
                Sls =
                {
                    MNeg = refLevel.Loads.Sls.MNeg + ((bottomLevel.Loads.Sls.MNeg - refLevel.Loads.Sls.MNeg) * slope),
                    MPos = refLevel.Loads.Sls.MPos + ((bottomLevel.Loads.Sls.MPos - refLevel.Loads.Sls.MPos) * slope),
                    V = refLevel.Loads.Sls.V + ((bottomLevel.Loads.Sls.V - refLevel.Loads.Sls.V) * slope),
                    N = refLevel.Loads.Sls.N + ((bottomLevel.Loads.Sls.N - refLevel.Loads.Sls.N) * slope),
                },
                Uls =
                {
                    MNeg = refLevel.Loads.Uls.MNeg + (bottomLevel.Loads.Uls.MNeg - refLevel.Loads.Uls.MNeg) * slope,
                    MPos = refLevel.Loads.Uls.MPos + (bottomLevel.Loads.Uls.MPos - refLevel.Loads.Uls.MPos) * slope,
                    V = refLevel.Loads.Uls.V + (bottomLevel.Loads.Uls.V - refLevel.Loads.Uls.V) * slope,
                    N = refLevel.Loads.Uls.N + (bottomLevel.Loads.Uls.N - refLevel.Loads.Uls.N) * slope,
                }
            }
        };

        // Inserted at the index of the lower level, so it sits between refLevel and bottomLevel
        // and the descending order is kept.
        phaseResult.LoadResults.Insert(bottomLevelIndex, newBending);
    }
    /// <summary>
    /// Same rules as the overload for IPhaseResult, but it works directly on a list of load
    /// sections.
    /// </summary>
    public static void InsertLevel(Length item1, List<ILoadsSection> phaseResult, bool duplicateExistingLevel = false)
    {
        if (phaseResult.Any(n => Math.Abs(n.Level.Meters - item1.Meters) < Constants.ToleranceDouble))
        {
            if (duplicateExistingLevel)
            {
                var item = phaseResult.FindFirst(n => Math.Abs(n.Level.Meters - item1.Meters) < Constants.ToleranceDouble);
                phaseResult.Insert(phaseResult.IndexOf(item),
                    new LoadsSection(item)); //duplique l'existant, normalement le duplicata doit etre juste effectué après le niveau dupliqué
            }
            return;
        }

        // With no level below item1 the index is -1; the new level would lie under the whole phase
        // and nothing can be extrapolated.
        int bottomLevelIndex = phaseResult.FindFirstIndexOf(n => n.Level.Meters < item1.Meters); //bottom level still contain is finel offset	

        if (bottomLevelIndex == -1)
            return;

        if (bottomLevelIndex == 0)
            return; //we are under the lowest level of the added phase: no need to insert result for this level

        var refLevel = phaseResult[bottomLevelIndex - 1];

        var slope = (item1.Meters - refLevel.Level.Meters) / (phaseResult[bottomLevelIndex].Level.Meters - refLevel.Level.Meters);

        var newBending = new LoadsSection
        {
            Level = item1,
            Sls =
            {
                MNeg = refLevel.Sls.MNeg + ((phaseResult[bottomLevelIndex].Sls.MNeg - refLevel.Sls.MNeg) * slope),
                MPos = refLevel.Sls.MPos + ((phaseResult[bottomLevelIndex].Sls.MPos - refLevel.Sls.MPos) * slope),
                V = refLevel.Sls.V + ((phaseResult[bottomLevelIndex].Sls.V - refLevel.Sls.V) * slope),
                N = refLevel.Sls.N + ((phaseResult[bottomLevelIndex].Sls.N - refLevel.Sls.N) * slope),
            },
            Uls =
            {
                MNeg = refLevel.Uls.MNeg + (phaseResult[bottomLevelIndex].Uls.MNeg - refLevel.Uls.MNeg) * slope,
                MPos = refLevel.Uls.MPos + (phaseResult[bottomLevelIndex].Uls.MPos - refLevel.Uls.MPos) * slope,
                V = refLevel.Uls.V + (phaseResult[bottomLevelIndex].Uls.V - refLevel.Uls.V) * slope,
                N = refLevel.Uls.N + (phaseResult[bottomLevelIndex].Uls.N - refLevel.Uls.N) * slope,
            }
        };

        phaseResult.Insert(bottomLevelIndex, newBending);
    }


    /// <summary>
    /// Works on pairs of phases: each phase i is compared with every later phase j, so afterwards
    /// all phases share one ordered set of levels. Equal counts only follow for levels that lie
    /// inside each phase's range.
    /// </summary>
    public static void SynchronizeLoadsSectionListLevels(List<IPhaseResult> loadSectionsResults)
    {
        for (int i = 0; i < loadSectionsResults.Count; i++)
        {
            //on synchronise les autres phases sur les niveaux de cette phase si necessaire et on synchronise courrament les niveaux aux differentes phases
            for (int j = i + 1; j < loadSectionsResults.Count; j++)
            {
                //on parcours les niveaux de la phase courante
                var levels = loadSectionsResults[i].LoadResults.Select(l => l.Loads.Level).ToList();
                if (j == i)
                    continue;
                for (int l = 0; l < levels.Count; l++)
                {
                    // Phase j has run out of levels, so the level from phase i is added to it.
                    if (l >= loadSectionsResults[j].LoadResults.Count)
                    {
                        //ajoute le niveau manquant
                        InsertLevel(levels[l], loadSectionsResults[j], true);
                    }
                    else if (!levels[l].Equals(loadSectionsResults[j].LoadResults[l].Loads.Level, 0.000001, UnitsNet.ComparisonType.Absolute))
                    {
                        // Lists are descending, so a higher level in phase i means phase j is
                        // missing it at this index.
                        if (levels[l] > loadSectionsResults[j].LoadResults[l].Loads.Level)
                        {
                            //ajoute le niveau manquant
                            var countBefore = loadSectionsResults[j].LoadResults.Count;
                            InsertLevel(levels[l], loadSectionsResults[j], true);
                            // A level above every level of phase j is not inserted: it leaves this
                            // copy, so that l stays on phase j's level.
                            if (loadSectionsResults[j].LoadResults.Count == countBefore)
                                levels.RemoveAt(l--);
                        }
                        else
                        {
                            //ajoute le niveau courant dans les autres phases
                            InsertLevel(loadSectionsResults[j].LoadResults[l].Loads.Level, loadSectionsResults[i], true);
                            // Keeps the local copy in step with phase j after the insert, so the
                            // index l still points at the same level in both lists; a level above
                            // phase i stays in this copy only, made again for each phase j.
                            levels.Insert(l, loadSectionsResults[j].LoadResults[l].Loads.Level);
                        }
                    }
                }
            }
        }
    }
}
