/*
 * Adjusts the bending moments of neighbouring entries that share the same level in an ordered list
 * of section results, using three offset diagrams: reference, up and down. CheckEveryLevel walks
 * the list and stops at the first entry of each such pair. For each sign and each ULS/SLS
 * combination it gathers four candidate moments and sorts them from largest to smallest: two
 * consecutive values from the entry's own diagram, and one value at its level from each of the
 * other two diagrams. UpdateRepetedLevel then averages each side of the pair with its outer
 * neighbour and compares that average with the offset algorithm at the mid-level. Where they
 * differ, it overwrites the entry with a chosen candidate. The constructor captures the three
 * diagrams once, and every method reads them as shared state.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using DalveNo.DiagramManager;
using UnitsNet;
namespace KernelScage.Rectangular;

internal class UpdateBendingAtRepetedLevels : Abstract2DTools
{
    /// <summary>
    /// Entries are compared with their neighbours by position: two adjacent entries whose Level
    /// values differ by less than Constants.ToleranceDouble count as one repeated level. Each
    /// entry's OriginalDiagram and DiagramIndex locate it in one of the three diagram lists below.
    /// </summary>
    private readonly List<ILoadsSectionResults> _orderedLevelsExtremeBending;
    private readonly IOffsetDiagrams _offsetDiagrams;
    private readonly List<ILoadsSectionResults> _refLevels;
    private readonly List<ILoadsSectionResults> _upLevels;
    private readonly List<ILoadsSectionResults> _downLevels;

    public UpdateBendingAtRepetedLevels(List<ILoadsSectionResults> orderedLevelsExtremeBending, IOffsetDiagrams offsetDiagrams)
    {
        _orderedLevelsExtremeBending = orderedLevelsExtremeBending;
        _offsetDiagrams = offsetDiagrams;
        // The three diagrams are read once here. An entry's DiagramIndex indexes the list that
        // matches its OriginalDiagram, and IsLastLevelOnHisDiagram checks indexes against these
        // lists' counts.
        _refLevels = offsetDiagrams.RefDiagram;
        _upLevels = offsetDiagrams.UpDiagram;
        _downLevels = offsetDiagrams.DownDiagram;
    }

    /// <summary>
    /// True when entry i has a successor at the same level within tolerance. The last entry has no
    /// successor and gives false, so i + 1 is always in range here.
    /// </summary>
    private bool WillThisLevelBeRepeted(int i)
    {
        if (i < _orderedLevelsExtremeBending.Count - 1)
        {
            return Math.Abs(_orderedLevelsExtremeBending[i].Loads.Level.Meters - _orderedLevelsExtremeBending[i + 1].Loads.Level.Meters) < Constants.ToleranceDouble;
        }
        return false;
    }

    /// <summary>
    /// Compares entry i with its predecessor, so i must be at least 1; CheckEveryLevel starts at 1
    /// for that reason. For the last entry it returns false without comparing.
    /// </summary>
    private bool HasThisLevelBeenRepeted(int i)
    {
        if (i < (_orderedLevelsExtremeBending.Count - 1))
        {
            return Math.Abs(_orderedLevelsExtremeBending[i].Loads.Level.Meters - _orderedLevelsExtremeBending[i - 1].Loads.Level.Meters) < Constants.ToleranceDouble;
        }
        return false;
    }

    /// <summary>
    /// Returns the candidate moments for one sign and combination. The first two are the values at
    /// DiagramIndex and DiagramIndex + 1 of listLoads, the entry's own diagram. The next two are
    /// what FindEffortValue reports at the entry's level from the two other diagrams; it is given
    /// both a ULS and an SLS selector along with combination. DiagramIndex + 1 must exist in
    /// listLoads, which the last-on-diagram check in CheckEveryLevel ensures. For a diagram value
    /// other than Up, Ref and Down, the list keeps only two items.
    /// </summary>
    private List<Torque> Get4UlsBending(ILoadsSectionResults loadsSection, List<ILoadsSectionResults> listLoads, EnumBendingSign bendingSign, EnumSlsUls combination)
    {
        List<Torque> listMomentum = new List<Torque>(4);
        if (bendingSign == EnumBendingSign.Positive)
        {
            Torque expectedTorqueValue;
            Torque actualTorqueValue;
            if (combination == EnumSlsUls.Uls)
            {
                expectedTorqueValue = listLoads[loadsSection.DiagramIndex].Loads.Uls.MPos;
                actualTorqueValue = listLoads[loadsSection.DiagramIndex + 1].Loads.Uls.MPos;
            }
            else
            {
                expectedTorqueValue = listLoads[loadsSection.DiagramIndex].Loads.Sls.MPos;
                actualTorqueValue = listLoads[loadsSection.DiagramIndex + 1].Loads.Sls.MPos;
            }
            listMomentum.Add(expectedTorqueValue);
            listMomentum.Add(actualTorqueValue);
            // Up reads Ref then Down, Ref reads Up then Down, and Down reads Up then Ref. The
            // order of these two has no effect on the result, because the caller sorts the list.
            if (loadsSection.OriginalDiagram == EnumDiagram.Up)
            {
                // FindEffortValue works in kilonewton metres, so its result is wrapped back into a
                // Torque.
                Torque valueUp = Torque.FromKilonewtonMeters(FindEffortValue(loadsSection.Loads.Level, _refLevels, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MPos.KilonewtonMeters, n => n.Loads.Sls.MPos.KilonewtonMeters));
                Torque valueDown = Torque.FromKilonewtonMeters(FindEffortValue(loadsSection.Loads.Level, _downLevels, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MPos.KilonewtonMeters, n => n.Loads.Sls.MPos.KilonewtonMeters));
                listMomentum.Add(valueUp);
                listMomentum.Add(valueDown);
            }
            else if (loadsSection.OriginalDiagram == EnumDiagram.Ref)
            {
                Torque valueBefore = Torque.FromKilonewtonMeters(FindEffortValue(loadsSection.Loads.Level, _upLevels, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MPos.KilonewtonMeters, n => n.Loads.Sls.MPos.KilonewtonMeters));
                Torque valueAfter = Torque.FromKilonewtonMeters(FindEffortValue(loadsSection.Loads.Level, _downLevels, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MPos.KilonewtonMeters, n => n.Loads.Sls.MPos.KilonewtonMeters));
                listMomentum.Add(valueBefore);
                listMomentum.Add(valueAfter);
            }
            else if (loadsSection.OriginalDiagram == EnumDiagram.Down)
            {
                Torque valueBefore = Torque.FromKilonewtonMeters(FindEffortValue(loadsSection.Loads.Level, _upLevels, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MPos.KilonewtonMeters, n => n.Loads.Sls.MPos.KilonewtonMeters));
                Torque valueAfter = Torque.FromKilonewtonMeters(FindEffortValue(loadsSection.Loads.Level, _refLevels, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MPos.KilonewtonMeters, n => n.Loads.Sls.MPos.KilonewtonMeters));
                listMomentum.Add(valueBefore);
                listMomentum.Add(valueAfter);
            }

        }
        else
        {
            // Same structure as the positive branch, reading MNeg throughout.
            Torque expectedTorqueValue;
            Torque actualTorqueValue;
            if (combination == EnumSlsUls.Uls)
            {
                expectedTorqueValue = listLoads[loadsSection.DiagramIndex].Loads.Uls.MNeg;
                actualTorqueValue = listLoads[loadsSection.DiagramIndex + 1].Loads.Uls.MNeg;
            }
            else
            {
                expectedTorqueValue = listLoads[loadsSection.DiagramIndex].Loads.Sls.MNeg;
                actualTorqueValue = listLoads[loadsSection.DiagramIndex + 1].Loads.Sls.MNeg;
            }
            listMomentum.Add(expectedTorqueValue);
            listMomentum.Add(actualTorqueValue);
            if (loadsSection.OriginalDiagram == EnumDiagram.Up)
            {
                Torque effortValueBefore = Torque.FromKilonewtonMeters(FindEffortValue(loadsSection.Loads.Level, _refLevels, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MNeg.KilonewtonMeters, n => n.Loads.Sls.MNeg.KilonewtonMeters));
                Torque effortValueAfter = Torque.FromKilonewtonMeters(FindEffortValue(loadsSection.Loads.Level, _downLevels, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MNeg.KilonewtonMeters, n => n.Loads.Sls.MNeg.KilonewtonMeters));
                listMomentum.Add(effortValueBefore);
                listMomentum.Add(effortValueAfter);
            }
            else if (loadsSection.OriginalDiagram == EnumDiagram.Ref)
            {
                Torque valueBefore = Torque.FromKilonewtonMeters(FindEffortValue(loadsSection.Loads.Level, _upLevels, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MNeg.KilonewtonMeters, n => n.Loads.Sls.MNeg.KilonewtonMeters));
                Torque valueAfter = Torque.FromKilonewtonMeters(FindEffortValue(loadsSection.Loads.Level, _downLevels, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MNeg.KilonewtonMeters, n => n.Loads.Sls.MNeg.KilonewtonMeters));
                listMomentum.Add(valueBefore);
                listMomentum.Add(valueAfter);
            }
            else if (loadsSection.OriginalDiagram == EnumDiagram.Down)
            {
                Torque valueBefore = Torque.FromKilonewtonMeters(FindEffortValue(loadsSection.Loads.Level, _upLevels, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MNeg.KilonewtonMeters, n => n.Loads.Sls.MNeg.KilonewtonMeters));
                Torque valueAfter = Torque.FromKilonewtonMeters(FindEffortValue(loadsSection.Loads.Level, _refLevels, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MNeg.KilonewtonMeters, n => n.Loads.Sls.MNeg.KilonewtonMeters));
                listMomentum.Add(valueBefore);
                listMomentum.Add(valueAfter);
            }
        }
        return listMomentum;
    }

    /// <summary>
    /// Chooses the diagram list that matches the entry's OriginalDiagram and delegates to
    /// Get4UlsBending. If the entry belongs to none of the three, its own value is repeated four
    /// times, so that the later indexing of 0 to 3 stays in range.
    /// </summary>
    private List<Torque> GetListBendingForABendingSignAndCombination(ILoadsSectionResults loadsSection, EnumBendingSign bendingSign, EnumSlsUls combination)
    {
        List<Torque> bendings = new List<Torque>(4);
        if (bendingSign == EnumBendingSign.Positive)
        {
            if (loadsSection.OriginalDiagram == EnumDiagram.Down)
            {
                bendings = Get4UlsBending(loadsSection, _downLevels, EnumBendingSign.Positive, combination);
            }
            else if (loadsSection.OriginalDiagram == EnumDiagram.Ref)
            {
                bendings = Get4UlsBending(loadsSection, _refLevels, EnumBendingSign.Positive, combination);
            }
            else if (loadsSection.OriginalDiagram == EnumDiagram.Up)
            {
                bendings = Get4UlsBending(loadsSection, _upLevels, EnumBendingSign.Positive, combination);
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    bendings.Add(combination == EnumSlsUls.Uls ? loadsSection.Loads.Uls.MPos : loadsSection.Loads.Sls.MPos);
                }
            }
        }
        else
        {
            if (loadsSection.OriginalDiagram == EnumDiagram.Down)
            {
                bendings = Get4UlsBending(loadsSection, _downLevels, EnumBendingSign.Negative, combination);
            }
            else if (loadsSection.OriginalDiagram == EnumDiagram.Ref)
            {
                bendings = Get4UlsBending(loadsSection, _refLevels, EnumBendingSign.Negative, combination);
            }
            else if (loadsSection.OriginalDiagram == EnumDiagram.Up)
            {
                bendings = Get4UlsBending(loadsSection, _upLevels, EnumBendingSign.Negative, combination);
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    bendings.Add(combination == EnumSlsUls.Uls ? loadsSection.Loads.Uls.MNeg : loadsSection.Loads.Sls.MNeg);
                }
            }
        }
        // Sort ascending then Reverse gives descending order, so index 0 is the largest and index
        // 3 the smallest. Example: candidates 10, 25, -5 and 18 kN·m become 25, 18, 10, -5; a
        // positive update uses 25 and 18, and a negative one uses 10 and -5.
        bendings.Sort();
        bendings.Reverse();
        return bendings;
    }

    /// <summary>
    /// Returns a new list holding the same entries as the ordered list, after any updates written
    /// through it.
    /// </summary>
    public List<ILoadsSectionResults> CheckEveryLevel()
    {
        List<ILoadsSectionResults> orderedLevels = _orderedLevelsExtremeBending;
        // UpdateRepetedLevel reads levels and moments from the ordered list and writes its updates
        // through resultStock.
        List<ILoadsSectionResults> resultStock = new List<ILoadsSectionResults>(_orderedLevelsExtremeBending);
        List<Torque> posUlsBendings = new List<Torque>(4);
        List<Torque> negUlsBendings = new List<Torque>(4);
        List<Torque> posSlsBendings = new List<Torque>(4);
        List<Torque> negSlsBendings = new List<Torque>(4);
        // i runs from 1 to Count - 3, so that i - 1 and i + 2 are valid indexes in
        // UpdateRepetedLevel. Example: with 6 entries, i takes 1, 2 and 3; with fewer than 4
        // entries the loop does not run.
        for (int i = 1; i < orderedLevels.Count - 2; i++)
        {
            // Acts only on the first entry of a pair: one that differs from its predecessor,
            // equals its successor, and is not the last point of its own diagram. That last
            // condition lets Get4UlsBending read DiagramIndex + 1.
            if (!HasThisLevelBeenRepeted(i) && WillThisLevelBeRepeted(i) && !IsLastLevelOnHisDiagram(_orderedLevelsExtremeBending[i].OriginalDiagram, _orderedLevelsExtremeBending[i].DiagramIndex))
            {
                // All four candidate lists are built before any update for this i, so they reflect
                // the moments as they were when this i was reached.
                posUlsBendings = GetListBendingForABendingSignAndCombination(_orderedLevelsExtremeBending[i], EnumBendingSign.Positive, EnumSlsUls.Uls);
                negUlsBendings = GetListBendingForABendingSignAndCombination(_orderedLevelsExtremeBending[i], EnumBendingSign.Negative, EnumSlsUls.Uls);
                posSlsBendings = GetListBendingForABendingSignAndCombination(_orderedLevelsExtremeBending[i], EnumBendingSign.Positive, EnumSlsUls.Sls);
                negSlsBendings = GetListBendingForABendingSignAndCombination(_orderedLevelsExtremeBending[i], EnumBendingSign.Negative, EnumSlsUls.Sls);

                // Each sign and combination is updated independently: positive ones use candidates
                // 0 and 1, negative ones use 2 and 3.
                UpdateRepetedLevel(i, EnumBendingSign.Positive, EnumSlsUls.Uls, posUlsBendings, _orderedLevelsExtremeBending, resultStock);
                UpdateRepetedLevel(i, EnumBendingSign.Positive, EnumSlsUls.Sls, posSlsBendings, _orderedLevelsExtremeBending, resultStock);
                UpdateRepetedLevel(i, EnumBendingSign.Negative, EnumSlsUls.Uls, negUlsBendings, _orderedLevelsExtremeBending, resultStock);
                UpdateRepetedLevel(i, EnumBendingSign.Negative, EnumSlsUls.Sls, negSlsBendings, _orderedLevelsExtremeBending, resultStock);
            }
        }
        return resultStock;
    }

    /// <summary>
    /// True when indexDiagram is the last index of the diagram named by diagram; any other diagram
    /// value gives false.
    /// </summary>
    private bool IsLastLevelOnHisDiagram(EnumDiagram diagram, int indexDiagram)
    {
        return ((diagram == EnumDiagram.Ref) && (indexDiagram == _refLevels.Count - 1)) ||
            ((diagram == EnumDiagram.Up) && (indexDiagram == _upLevels.Count - 1)) ||
            ((diagram == EnumDiagram.Down) && (indexDiagram == _downLevels.Count - 1));
    }

    /// <summary>
    /// Handles one sign and combination for the pair at i and i + 1. Above the pair, it averages
    /// the moments of i - 1 and i and checks them at their mid-level against the offset algorithm
    /// for entry i. Below the pair, it does the same for i + 1 and i + 2 against entry i + 1. Each
    /// side that does not match has its entry in resultList replaced by one of the sorted
    /// candidates.
    /// </summary>
    private void UpdateRepetedLevel(int i, EnumBendingSign bendingSign, EnumSlsUls combination, List<Torque> listBendings, List<ILoadsSectionResults> orderedLevelsExtremeBending, List<ILoadsSectionResults> resultList)
    {
        List<ILoadsSectionResults> list = orderedLevelsExtremeBending;
        Torque expectedTorqueValue = GetBending(bendingSign, combination, list, i - 1);
        Torque actualTorqueValue = GetBending(bendingSign, combination, list, i);
        // Example: entry i - 1 at 3.0 m with 20 kN·m and entry i at 4.0 m with 30 kN·m give a
        // levelOffSet of 3.5 m and a newAverage of 25 kN·m.
        Length levelOffSet = (list[i].Loads.Level + list[i - 1].Loads.Level) / 2;
        Torque newAverage = (actualTorqueValue + expectedTorqueValue) / 2;
        Torque bendingFromOffsetAlgorithm = Abstract2DTools.GetExtremeTorqueOnOneSide(bendingSign, combination, levelOffSet, list[i], _offsetDiagrams);

        // If offset algorithm did not find the averaged top, update actual level
        if (!CalculationTools2D.IsSameValue(newAverage.KilonewtonMeters, bendingFromOffsetAlgorithm.KilonewtonMeters))
        {
            if (bendingSign == EnumBendingSign.Positive)
            {
                if (combination == EnumSlsUls.Uls)
                {
                    // The largest candidate goes to the upper entry of the pair.
                    resultList[i].Loads.Uls.MPos = listBendings[0];
                }
                else
                {
                    resultList[i].Loads.Sls.MPos = listBendings[0];
                }
            }
            else
            {
                if (combination == EnumSlsUls.Uls)
                {
                    // In the negative case, the second smallest candidate goes to the upper entry.
                    resultList[i].Loads.Uls.MNeg = listBendings[2];
                }
                else
                {
                    resultList[i].Loads.Sls.MNeg = listBendings[2];
                }
            }
        }

        // Same selection as GetBending, applied to entry i + 2, the entry just below the pair.
        Torque expectedBottomTorque = (bendingSign == EnumBendingSign.Positive) ? (combination == EnumSlsUls.Uls ? list[i + 2].Loads.Uls.MPos : list[i + 2].Loads.Sls.MPos) : (combination == EnumSlsUls.Uls ? list[i + 2].Loads.Uls.MNeg : list[i + 2].Loads.Sls.MNeg);

        Torque actualBottomTorque = GetBending(bendingSign, combination, list, i + 1);
        levelOffSet = (list[i + 1].Loads.Level + list[i + 2].Loads.Level) / 2;
        newAverage = (actualBottomTorque + expectedBottomTorque) / 2;
        bendingFromOffsetAlgorithm = Abstract2DTools.GetExtremeTorqueOnOneSide(bendingSign, combination, levelOffSet, list[i + 1], _offsetDiagrams);

        //If offset algorithm did not find the averaged bottom, update next level
        if (!CalculationTools2D.IsSameValue(newAverage.KilonewtonMeters, bendingFromOffsetAlgorithm.KilonewtonMeters))
        {
            if (bendingSign == EnumBendingSign.Positive)
            {
                if (combination == EnumSlsUls.Uls)
                {
                    // The second largest candidate goes to the lower entry of the pair.
                    resultList[i + 1].Loads.Uls.MPos = listBendings[1];
                }
                else
                {
                    resultList[i + 1].Loads.Sls.MPos = listBendings[1];
                }
            }
            else
            {
                if (combination == EnumSlsUls.Uls)
                {
                    // In the negative case, the smallest candidate goes to the lower entry.
                    resultList[i + 1].Loads.Uls.MNeg = listBendings[3];
                }
                else
                {
                    resultList[i + 1].Loads.Sls.MNeg = listBendings[3];
                }
            }
        }
    }

    /// <summary>
    /// Reads one of the four moments of the entry at index: MPos or MNeg by sign, then ULS or SLS
    /// by combination.
    /// </summary>
    private Torque GetBending(EnumBendingSign bendingSign, EnumSlsUls combination, List<ILoadsSectionResults> list, int index)
    {
        return bendingSign == EnumBendingSign.Positive
            ? (combination == EnumSlsUls.Uls
                ? list[index].Loads.Uls.MPos
                : list[index].Loads.Sls.MPos)
            : (combination == EnumSlsUls.Uls
                ? list[index].Loads.Uls.MNeg
                : list[index].Loads.Sls.MNeg);
    }
}
