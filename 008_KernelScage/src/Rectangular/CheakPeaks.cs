/*
 * Widens the bending envelope around the points of a reference diagram. For each reference point,
 * every input point within plus or minus the offset of its level gets its ULS and SLS negative
 * moments lowered, and its positive moments raised, to the most extreme of several candidates: its
 * own value, the reference value, and the one-side extreme from GetExtremeTorqueOnOneSide. The
 * input list is expected to be sorted from highest to lowest level, since the scan skips points
 * above each window and stops at the first point below it.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using DalveNo.DiagramManager;
using UnitsNet;

namespace KernelScage.Rectangular;

internal class CheakPeaks : Abstract2DTools
{
    private readonly List<ILoadsSectionResults> _inputList;
    private readonly IOffsetDiagrams _offsetDiagrams;
    private readonly Length _offsetLength;

    public CheakPeaks(List<ILoadsSectionResults> orderedLevelsExtremeBendingRepetedLevelsUpdated,
        IOffsetDiagrams offsetDiagrams, Length offset)
    {
        _inputList = orderedLevelsExtremeBendingRepetedLevelsUpdated;
        _offsetDiagrams = offsetDiagrams;
        _offsetLength = offset;
    }

    /// <summary>
    /// Reference points whose levels centre the update windows.
    /// </summary>
    private List<ILoadsSectionResults> ZRef => _offsetDiagrams.RefDiagram;

    public List<ILoadsSectionResults> IdentifyAndUpdateBendingValuesAtPeaks()
    {
        // A new list over the same entries, so updates made through it are visible to later
        // reference windows, which then compare against already widened values.
        var orderedLevelsExtremeBendingRepetedLevelsUpdatedWithIdentifiationOfPeaks =
            new List<ILoadsSectionResults>(_inputList);
        for (var i = 0; i <= ZRef.Count - 1; i++)
        {
            var upperLevelOffset = ZRef[i].Loads.Level + _offsetLength;
            var lowerLevelOffset = ZRef[i].Loads.Level - _offsetLength;

            var extremBendingUlsMPos = ZRef[i].Loads.Uls.MPos;
            var extremBendingUlsMNeg = ZRef[i].Loads.Uls.MNeg;
            var extremBendingSlsMPos = ZRef[i].Loads.Sls.MPos;
            var extremBendingSlsMNeg = ZRef[i].Loads.Sls.MNeg;

            // Stops one short of the end because the boundary test reads the next point. The last
            // point is never updated, and a list of fewer than two points is returned unchanged.
            for (var j = 0; j <= _inputList.Count - 2; j++)
            {
                // Skip-then-break relies on descending levels: points above the window are passed
                // over, and the first point below it ends the scan for this reference.
                if (_inputList[j].Loads.Level > upperLevelOffset) continue;

                if (_inputList[j].Loads.Level < lowerLevelOffset) break;

                // Window test: e.g. a reference at 10 m with a 0.5 m offset gives 9.5 to 10.5 m. A
                // point at 10.2 m qualifies and one exactly at 10.5 m does not. One at 9.5 m
                // qualifies only when the next point is not below 9.5 m, that is, when the next
                // point repeats that level.
                var isOnLowerBound = CalculationTools2D.IsSameValue(lowerLevelOffset.Meters, _inputList[j].Loads.Level.Meters);
                var isNextBelowLowerBound = CalculationTools2D.IsSmaller(_inputList[j + 1].Loads.Level.Meters, lowerLevelOffset.Meters);
                var isBelowUpperBound = CalculationTools2D.IsSmaller(_inputList[j].Loads.Level.Meters, upperLevelOffset.Meters);
                var isAboveLowerBound = CalculationTools2D.IsGreater(_inputList[j].Loads.Level.Meters, lowerLevelOffset.Meters);

                if ((isBelowUpperBound && isAboveLowerBound) || (isOnLowerBound && !isNextBelowLowerBound))
                {
                    // Negative moments keep the minimum, the most negative candidate, compared in
                    // kilonewton-metres; e.g. current -10, reference -25 and one-side extreme -15
                    // give -25.
                    orderedLevelsExtremeBendingRepetedLevelsUpdatedWithIdentifiationOfPeaks[j].Loads.Uls.MNeg =
                        Torque.FromKilonewtonMeters(Math.Min(
                            orderedLevelsExtremeBendingRepetedLevelsUpdatedWithIdentifiationOfPeaks[j].Loads.Uls.MNeg.KilonewtonMeters,
                            Math.Min(
                                extremBendingUlsMNeg.KilonewtonMeters,
                                Math.Min(GetExtremeTorqueOnOneSide(
                                        EnumBendingSign.Negative, EnumSlsUls.Uls, _inputList[j].Loads.Level,
                                        _inputList[j], _offsetDiagrams)
                                    .KilonewtonMeters,
                                    ZRef[i].Loads.Uls.MNeg.KilonewtonMeters))));

                    // Positive moments keep the maximum of the same kind of candidates.
                    orderedLevelsExtremeBendingRepetedLevelsUpdatedWithIdentifiationOfPeaks[j].Loads.Uls.MPos =
                        Torque.FromKilonewtonMeters(Math.Max(
                            orderedLevelsExtremeBendingRepetedLevelsUpdatedWithIdentifiationOfPeaks[j].Loads.Uls.MPos.KilonewtonMeters,
                            Math.Max(
                                extremBendingUlsMPos.KilonewtonMeters,
                                Math.Max(GetExtremeTorqueOnOneSide(
                                        EnumBendingSign.Positive, EnumSlsUls.Uls,
                                        _inputList[j].Loads.Level, _inputList[j], _offsetDiagrams)
                                    .KilonewtonMeters,
                                    ZRef[i].Loads.Uls.MPos.KilonewtonMeters))));

                    // SLS follows the same rule as ULS, using SLS candidates.
                    orderedLevelsExtremeBendingRepetedLevelsUpdatedWithIdentifiationOfPeaks[j].Loads.Sls.MNeg =
                        Torque.FromKilonewtonMeters(Math.Min(
                            orderedLevelsExtremeBendingRepetedLevelsUpdatedWithIdentifiationOfPeaks[j].Loads.Sls.MNeg.KilonewtonMeters,
                            Math.Min(
                                extremBendingSlsMNeg.KilonewtonMeters,
                                Math.Min(GetExtremeTorqueOnOneSide(
                                        EnumBendingSign.Negative, EnumSlsUls.Sls,
                                        _inputList[j].Loads.Level, _inputList[j], _offsetDiagrams)
                                    .KilonewtonMeters,
                                    ZRef[i].Loads.Sls.MNeg.KilonewtonMeters))));

                    orderedLevelsExtremeBendingRepetedLevelsUpdatedWithIdentifiationOfPeaks[j].Loads.Sls.MPos =
                        Torque.FromKilonewtonMeters(Math.Max(
                            orderedLevelsExtremeBendingRepetedLevelsUpdatedWithIdentifiationOfPeaks[j].Loads.Sls.MPos.KilonewtonMeters,
                            Math.Max(
                                extremBendingSlsMPos.KilonewtonMeters,
                                Math.Max(GetExtremeTorqueOnOneSide(
                                        EnumBendingSign.Positive, EnumSlsUls.Sls,
                                        _inputList[j].Loads.Level, _inputList[j], _offsetDiagrams)
                                    .KilonewtonMeters,
                                    ZRef[i].Loads.Sls.MPos.KilonewtonMeters))));
                }
            }
        }

        return orderedLevelsExtremeBendingRepetedLevelsUpdatedWithIdentifiationOfPeaks;
    }
}
