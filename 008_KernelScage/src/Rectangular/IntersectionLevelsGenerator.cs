/*
 * Finds the levels where pairs of the Up, Ref and Down diagrams cross, for positive and negative
 * bending and for ULS and SLS moments, and builds a section at each by interpolation.
 * GetIntersectionLevels runs the positive side, then the negative side, into one shared list. Each
 * side compares Ref with Up, Ref with Down and Up with Down. Crossings from one pair are gathered
 * locally, then merged into the shared list by level. A level found again only overwrites the
 * moments of the side being processed.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using UnitsNet;

namespace KernelScage.Rectangular;

/// <summary>
/// This class takes 3 initial diagrams (Up,Ref,Down)
/// It reads them and find All intersection levels 
/// </summary>
internal class IntersectionLevelsGenerator : Abstract2DTools, IIntersectionLevelsService
{
    /// <summary>
    /// The three diagrams from GenerateOffsetDiagrams; Ref is passed to every interpolation as the
    /// reference diagram.
    /// </summary>
    private readonly IOffsetDiagrams _offsetDiagrams;

    public IntersectionLevelsGenerator(IOffsetDiagrams offsetDiagrams)
    {
        _offsetDiagrams = offsetDiagrams;
    }

    /// <summary>
    /// Copies each section of Ref, then Up, then Down into one new list, in that order.
    /// </summary>
    private List<ILoadsSectionResults> JoinDiagrams()
    {
        List<ILoadsSectionResults> list = new();

        foreach (var item in _offsetDiagrams.RefDiagram)
        {
            list.Add(new LoadsSectionResults(item));
        }

        foreach (var item in _offsetDiagrams.UpDiagram)
        {
            list.Add(new LoadsSectionResults(item));
        }

        foreach (var item in _offsetDiagrams.DownDiagram)
        {
            list.Add(new LoadsSectionResults(item));
        }

        return list;
    }

    public List<ILoadsSectionResults> GetIntersectionLevels()
    {
        JoinDiagrams();
        
        List<ILoadsSectionResults> intersectionLevels = new();

        // Positive runs first, so a level also found on the negative side keeps its positive
        // moments and takes only the negative ones from the later result.
        FindAndAddOnlyNewIntersectionLevelsFromASide(EnumBendingSign.Positive, ref intersectionLevels);
        FindAndAddOnlyNewIntersectionLevelsFromASide(EnumBendingSign.Negative, ref intersectionLevels);

        return intersectionLevels;
    }

    private void FindAndAddOnlyNewIntersectionLevelsFromASide(EnumBendingSign bedingSign, ref List<ILoadsSectionResults> intersectionLevels)
    {
        FindAndAddOnlyNewIntersectionLevels(bedingSign, _offsetDiagrams.RefDiagram, _offsetDiagrams.UpDiagram, _offsetDiagrams.RefDiagram, ref intersectionLevels);
        FindAndAddOnlyNewIntersectionLevels(bedingSign, _offsetDiagrams.RefDiagram, _offsetDiagrams.DownDiagram, _offsetDiagrams.RefDiagram, ref intersectionLevels);
        FindAndAddOnlyNewIntersectionLevels(bedingSign, _offsetDiagrams.UpDiagram, _offsetDiagrams.DownDiagram, _offsetDiagrams.RefDiagram, ref intersectionLevels);
    }

    /// <summary>
    /// This method:
    /// Find intersection levels between 2 diagrams. The level is added to the intersectionLevels if not already present.
    /// Create their ILoadsSectionResults by interpolation.
    /// </summary>
    /// <param name="bendingSign"></param>
    /// <param name="list1"> DiagramUp, DiagramRef or DiagramDown</param>
    /// <param name="list2"> DiagramUp, DiagramRef or DiagramDown</param>
    /// <param name="zref"> DiagramUp, DiagramRef or DiagramDown</param>
    /// <param name="intersectionLevels">in out parameter</param>
    private static void FindAndAddOnlyNewIntersectionLevels(EnumBendingSign bendingSign, List<ILoadsSectionResults> list1, List<ILoadsSectionResults> list2, List<ILoadsSectionResults> zref, ref List<ILoadsSectionResults> intersectionLevels)
    {
        List<ILoadsSectionResults> intersectionLevelsLocal = new();

        int index1 = -1;

        // Both loops are bounded by list1's count, so list2 needs at least as many entries;
        // diagrams from GenerateOffsetDiagrams have equal counts.
        for (var i = 0; i <= (list1.Count - 2); i++)
        {
            for (var j = 0; j <= (list1.Count - 2); j++)
            {
                // With levels decreasing along each list, segment j is skipped while it lies
                // wholly above segment i, and the loop stops once it lies wholly below. For
                // segment i from 3.0 to 2.0, a segment from 4.0 to 3.5 is skipped and one from 1.8
                // to 1.0 ends the loop.
                if (list2[j + 1].Loads.Level > list1[i].Loads.Level)
                    continue;

                if (list2[j].Loads.Level < list1[i + 1].Loads.Level)
                    break;

                // Each overlapping pair is tested on ULS and on SLS moments of the current side,
                // so one pair can add up to two sections.
                AddLevelIfNeeded(ref intersectionLevelsLocal, zref, list1[i], list1[i + 1], list2[j], list2[j + 1],EnumSlsUls.Uls, bendingSign);
                AddLevelIfNeeded(ref intersectionLevelsLocal, zref, list1[i], list1[i + 1], list2[j], list2[j + 1], EnumSlsUls.Sls, bendingSign);
            }
        }

        // Levels within tolerance count as equal, and items added earlier in this loop are matched
        // too, so repeats in the local list merge instead of being added twice.
        foreach (var item in intersectionLevelsLocal)
        {
            index1 = -1;
            for (var j = 0; j < intersectionLevels.Count; j++)
            {
                if (Math.Abs(intersectionLevels[j].Loads.Level.Meters - item.Loads.Level.Meters) >= Constants.ToleranceDouble) continue;
                index1 = j;
                break;
            }
            if (index1 >= 0)
            {
                // Only the current side's moments are copied, ULS and SLS together; the stored
                // section's other values stay as first found.
                if (bendingSign == EnumBendingSign.Positive)
                {
                    intersectionLevels[index1].Loads.Uls.MPos = item.Loads.Uls.MPos;
                    intersectionLevels[index1].Loads.Sls.MPos = item.Loads.Sls.MPos;
                }
                else
                {
                    intersectionLevels[index1].Loads.Uls.MNeg = item.Loads.Uls.MNeg;
                    intersectionLevels[index1].Loads.Sls.MNeg = item.Loads.Sls.MNeg;
                }
            }
            else
                intersectionLevels.Add(item);
        }
    }

    private static void AddLevelIfNeeded(ref List<ILoadsSectionResults> list, List<ILoadsSectionResults> zref, ILoadsSectionResults sectionA1,ILoadsSectionResults sectionA2, ILoadsSectionResults sectionB1,ILoadsSectionResults sectionB2,EnumSlsUls combination,EnumBendingSign side)
    {
        // The crossing level is rounded to three decimals of a metre, so stored levels and the
        // merge tolerance compare rounded values.
        Length level = Length.FromMeters(Math.Round(FindOneIntersectionLevel(combination, side, sectionA1, sectionA2, sectionB1, sectionB2).Meters, 3));
        
        // A NaN level, which Math.Round leaves as NaN, or one failing the interval check against
        // the four segment ends, adds nothing.
        if(!double.IsNaN(level.Meters) && IsLevelInsideInterval(level, sectionA1.Loads.Level, sectionA2.Loads.Level, sectionB1.Loads.Level,sectionB2.Loads.Level))
        {
            LoadsSectionByInterpolationGenerator generator = new(level,zref, sectionA1,  sectionA2,  sectionB1, sectionB2,  combination, side) ;
            list.Add(generator.GetNewLoadsSectionByInterpolation());
        }
    }

    /// <summary>
    /// Picks the moment component from combination and side and passes both segments as
    /// level–moment pairs to IntersectionLevel; any combination other than Uls is read as SLS and
    /// any side other than Negative as positive.
    /// </summary>
    private static Length FindOneIntersectionLevel(EnumSlsUls combination, EnumBendingSign side, ILoadsSectionResults sectionA1, ILoadsSectionResults sectionA2, ILoadsSectionResults sectionB1, ILoadsSectionResults sectionB2)
    {
        if (combination == EnumSlsUls.Uls)
        {
            if (side == EnumBendingSign.Negative)
                return IntersectionLevel(sectionA1.Loads.Level, sectionA1.Loads.Uls.MNeg,
                    sectionA2.Loads.Level, sectionA2.Loads.Uls.MNeg,
                    sectionB1.Loads.Level, sectionB1.Loads.Uls.MNeg,
                    sectionB2.Loads.Level, sectionB2.Loads.Uls.MNeg);
            return IntersectionLevel(sectionA1.Loads.Level, sectionA1.Loads.Uls.MPos,
                sectionA2.Loads.Level, sectionA2.Loads.Uls.MPos,
                sectionB1.Loads.Level, sectionB1.Loads.Uls.MPos,
                sectionB2.Loads.Level, sectionB2.Loads.Uls.MPos);
        }
            
        if (side == EnumBendingSign.Negative)
            return IntersectionLevel(sectionA1.Loads.Level, sectionA1.Loads.Sls.MNeg,
                sectionA2.Loads.Level, sectionA2.Loads.Sls.MNeg,
                sectionB1.Loads.Level, sectionB1.Loads.Sls.MNeg,
                sectionB2.Loads.Level, sectionB2.Loads.Sls.MNeg);
        return IntersectionLevel(sectionA1.Loads.Level, sectionA1.Loads.Sls.MPos,
            sectionA2.Loads.Level, sectionA2.Loads.Sls.MPos,
            sectionB1.Loads.Level, sectionB1.Loads.Sls.MPos,
            sectionB2.Loads.Level, sectionB2.Loads.Sls.MPos);
    }
}
