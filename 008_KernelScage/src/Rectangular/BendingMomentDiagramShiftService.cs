/*
 * Produces the per-phase results, either recalculated with an offset or built straight from the
 * input phases. On the recalculating path, SynchronizePhaseLoadsSectionLevels first gives the
 * input phases' LoadsSection lists a common set of levels, using InsertLevel to add interpolated
 * or repeated entries. This changes the caller's phases. Each phase then goes through PhaseDesign
 * with offsetLength, and the levels of the results are aligned again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using UnitsNet;

namespace KernelScage.Rectangular
{
    class BendingMomentDiagramShiftService : IBendingMomentDiagramShiftService
    {
        public List<IPhaseResult> GetShiftedPhasesItems(bool recalculateShiftedDiagrams, List<IPhase> phasesItems, Length offsetLength)
        {
            List<IPhaseResult> shiftedPhasesItems;
            if (recalculateShiftedDiagrams)
            {
                // Alignment must come before PhaseDesign so that every phase is calculated on the
                // same levels.
                SynchronizePhaseLoadsSectionLevels(phasesItems); // forces each phase loadssection list levels to contains levels from all other phases

                PhaseDesign phaseDesign = new PhaseDesign();
                shiftedPhasesItems = new List<IPhaseResult>();
                for (var i = 0; i < phasesItems.Count; i++)
                {
                    IPhaseResult shiftedPhase = phaseDesign.Calculate(phasesItems[i], offsetLength); //Gives a shifted diagram from main diagram
                    shiftedPhasesItems.Add(shiftedPhase);
                }
                // The results are aligned again because each phase is calculated separately in the
                // loop above.
                LoadsSectionResultsHelpers.SynchronizeLoadsSectionListLevels(shiftedPhasesItems);
            }
            else
            {
                shiftedPhasesItems = GetShiftedPhasesFromInputPhasesItems(phasesItems);
            }
            return shiftedPhasesItems;
        }

        /// <summary>
        /// Pairwise merge of levels, assuming each list is ordered by decreasing level. The lower
        /// phase receives missing levels, or phase i receives phase j's higher level, which is also
        /// added to levels so indices stay aligned. levels is made again for each phase j, and a
        /// level above every level of phase j leaves it, for the same reason.
        /// </summary>
        private static void SynchronizePhaseLoadsSectionLevels(IList<IPhase> phasesItems)
        {
            for (var i = 0; i < phasesItems.Count; i++)
            {
                for (var j = i + 1; j < phasesItems.Count; j++)
                {
                    // Rebuilt for each j, so it includes levels that an earlier j inserted into
                    // phase i.
                    var levels = phasesItems[i].LoadsSection.Select(l => l.Level).ToList();
                    if (j != i)
                    {
                        for (var l = 0; l < levels.Count; l++)
                        {
                            // Phase j has no entry at this index. InsertLevel adds nothing when
                            // the level lies above or below every level of phase j.
                            if (l >= phasesItems[j].LoadsSection.Count)
                            {
                                InsertLevel(levels[l], phasesItems[j].LoadsSection, true);
                            }
                            else if (!levels[l].Equals(phasesItems[j].LoadsSection[l].Level, 0, ComparisonType.Absolute))
                            {
                                if (levels[l] > phasesItems[j].LoadsSection[l].Level)
                                {
                                    var countBefore = phasesItems[j].LoadsSection.Count;
                                    InsertLevel(levels[l], phasesItems[j].LoadsSection, true);
                                    // If InsertLevel added nothing, the level is dropped from
                                    // levels and l steps back, so the same index is checked again.
                                    if (phasesItems[j].LoadsSection.Count == countBefore)
                                        levels.RemoveAt(l--);
                                }
                                else
                                {
                                    // Phase j has the higher level at this index. That level goes
                                    // into phase i and into levels at index l, which keeps levels
                                    // in step with phase i.
                                    InsertLevel(phasesItems[j].LoadsSection[l].Level, phasesItems[i].LoadsSection, true);
                                    levels.Insert(l, phasesItems[j].LoadsSection[l].Level);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds item1 to a list ordered by decreasing level. If a level matches exactly and
        /// duplicateExistingLevel is set, a new LoadsSection built from the entry found by
        /// FindFirst is inserted at that entry's index, which repeats the level; otherwise nothing
        /// changes. A level above or below every entry is not added.
        /// </summary>
        private static void InsertLevel(Length item1, List<ILoadsSection> loads, bool duplicateExistingLevel = false)
        {
            if (loads.Any(n => n.Level.Meters == item1.Meters))
            {
                if (duplicateExistingLevel)
                {
                    // Gets items in existing list with this level
                    ILoadsSection loadSection2 = loads.FindFirst(n => n.Level.Meters == item1.Meters);

                    // duplicate existing item and insert this new item at the right index
                    loads.Insert(loads.IndexOf(loadSection2), new LoadsSection(loadSection2));
                    return;
                }
                else
                {
                    return; // Do nothing
                }
            }

            var j = loads.FindFirstIndexOf(n => n.Level.Meters < item1.Meters);
            if (j == -1) // item1 < all loads levels
            {
                return;
            }
            else if (j == 0) // item1 > all loads levels
            {
                return;
            }
            else // there is a j index for which Level[j] < item1 < Level[j-1]
            {
                var previousLoadSection = loads[j - 1];
                // k is the fraction of the way from entry j - 1 to entry j. Between -1 m and -3 m,
                // a level of -1.5 m gives k = 0.25, so MPos values of 20 and 40 become 25.
                var k = (item1.Meters - previousLoadSection.Level.Meters) / (loads[j].Level.Meters - previousLoadSection.Level.Meters);

                // The nested initializers set members on the Sls and Uls objects that the
                // LoadsSection constructor creates. SLS shear is set to zero, while ULS shear is
                // interpolated.
                var newLoadSection = new LoadsSection
                {
                    Level = item1,
                    Sls = {
                        MNeg = previousLoadSection.Sls.MNeg + (loads[j].Sls.MNeg - previousLoadSection.Sls.MNeg) * k,
                        MPos = previousLoadSection.Sls.MPos + (loads[j].Sls.MPos - previousLoadSection.Sls.MPos) * k,
                        V = Force.Zero,
                        N = previousLoadSection.Sls.N + (loads[j].Sls.N - previousLoadSection.Sls.N) * k
                    },
                    Uls = {
                        MNeg = previousLoadSection.Uls.MNeg + (loads[j].Uls.MNeg - previousLoadSection.Uls.MNeg) * k,
                        MPos = previousLoadSection.Uls.MPos + (loads[j].Uls.MPos - previousLoadSection.Uls.MPos) * k,
                        V = previousLoadSection.Uls.V + (loads[j].Uls.V - previousLoadSection.Uls.V) * k,
                        N = previousLoadSection.Uls.N + (loads[j].Uls.N - previousLoadSection.Uls.N) * k
                    }
                };
                loads.Insert(j, newLoadSection);
            }
        }

        /// <summary>
        /// Each phase becomes a PhaseResult filled by GenerateLoadsResultsFromPhase, with no offset
        /// and no alignment of levels.
        /// </summary>
        private List<IPhaseResult> GetShiftedPhasesFromInputPhasesItems(List<IPhase> phasesItems)
        {
            List<IPhaseResult> shiftedPhasesItems = new List<IPhaseResult>();
            foreach (IPhase phase in phasesItems)
            {
                PhaseResult phaseResult = new PhaseResult(phase);
                phaseResult.GenerateLoadsResultsFromPhase();
                shiftedPhasesItems.Add(phaseResult);
            }
            return shiftedPhasesItems;
        }
    }
}
