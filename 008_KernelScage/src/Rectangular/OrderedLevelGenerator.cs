/*
 * Merges the reference, up and down offset diagrams with the intersection levels into one list.
 * The list is sorted from highest to lowest level, with ties broken by diagram index. The
 * generator keeps references to the lists it was given and reads them on each call.
 */
using ScageBusinessLibrary.Results;
using UnitsNet;

namespace KernelScage.Rectangular;

internal class OrderedLevelGenerator : IOrderedLevelGenerator
{
    private readonly IOffsetDiagrams _offsetDiagrams;
    private readonly List<ILoadsSectionResults> _intersectionLevels;

    public OrderedLevelGenerator(IOffsetDiagrams offsetDiagrams,
        List<ILoadsSectionResults> intersectionLevels)
    {
        _offsetDiagrams = offsetDiagrams;
        _intersectionLevels = intersectionLevels;
    }

    public List<ILoadsSectionResults> GetOrderedLevels()
    {
        List<ILoadsSectionResults> orderedLevels = [];
        orderedLevels.AddRange(_offsetDiagrams.RefDiagram);
        orderedLevels.AddRange(_offsetDiagrams.UpDiagram);
        orderedLevels.AddRange(_offsetDiagrams.DownDiagram);

        orderedLevels.AddRange(_intersectionLevels);
        // The sort itself is not stable, so entries equal in both level and DiagramIndex may swap
        // places.
        orderedLevels.Sort((ILoadsSectionResults a, ILoadsSectionResults b) => CompareTwoLevels(a, b));

        List<ILoadsSectionResults> orderedLevels2 = [];
        // Copies every sorted entry except the last, which is the lowest level with the highest
        // diagram index. An empty list gives an empty result.
        for (int i = 0; i < orderedLevels.Count - 1; i++)
        {
            orderedLevels2.Add(orderedLevels[i]);
        }

        return orderedLevels2;
    }

    private static int CompareTwoLevels(ILoadsSectionResults a, ILoadsSectionResults b)
    {
        if (a.Loads.Level.Meters != b.Loads.Level.Meters)
            return (b.Loads.Level).CompareTo(a.Loads.Level); //descending

        // Same level by exact comparison in meters: the lower DiagramIndex comes first.
        return a.DiagramIndex.CompareTo(b.DiagramIndex);
    }
}
