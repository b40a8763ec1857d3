/*
 * Builds the full level list for the envelope. It finds the crossing levels of diagram pairs
 * first, then merges them with every diagram's vertex levels into one list that descends in Z.
 */
using System.Collections.Generic;
using UnitsNet;

namespace DalveNo.DiagramManager;

public class LevelsGenerator<TContainer, TLevel>
    where TContainer : IDiagram<TLevel>
    where TLevel : class, IDiagramEntry
{
    private readonly IntersectionLevelsGenerator<TContainer, TLevel> _intersectionService;
    private readonly OrderLevelService<TContainer, TLevel> _orderService;

    public LevelsGenerator(IntersectionLevelsGenerator<TContainer, TLevel> intersectionLevelGenService)
    {
        _intersectionService = intersectionLevelGenService;
        _orderService = new OrderLevelService<TContainer, TLevel>();
    }

    /// <summary>
    /// The crossings must already be sorted from the top down, since the merge steps through them
    /// with a single forward pointer.
    /// </summary>
    public List<IBoundaryDiagramResult> GetLevels(List<TContainer> diagramItems)
    {
        // First get the intersection levels
        List<IBoundaryDiagramResult> intersectionLevels = _intersectionService.GetIntersectionLevels(diagramItems);

        // Then order all the levels
        return _orderService.GetOrderedLevels(diagramItems, intersectionLevels);
    }



}
