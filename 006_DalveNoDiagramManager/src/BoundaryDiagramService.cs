/*
 * Computes the envelope of several piecewise-linear diagrams. Each diagram is a list of vertices
 * with a level Z and one or two values, read through getters the caller supplies. Calculate asks
 * LevelsGenerator for every level where a vertex sits or two diagrams cross, then hands those
 * levels to EnveloppeValuesGenerator. That generator stores the largest positive and the smallest
 * negative value at each level. The crossing levels come from FindOneIntersectionLevel, which the
 * intersection generator calls back for pairs of segments from two different diagrams.
 */
using System;
using System.Collections.Generic;
using UnitsNet;

namespace DalveNo.DiagramManager;

public class BoundaryDiagramService<TContainer, TLevel>
    where TContainer : IDiagram<TLevel>
    where TLevel : class, IDiagramEntry
{
    private readonly List<TContainer> _diagramItems;
    private readonly Func<TContainer, TLevel, double> _getXPos;
    private readonly Func<TContainer, TLevel, double> _getXNeg;
    private readonly LevelsGenerator<TContainer, TLevel> _levelService;
    private readonly EnveloppeValuesGenerator<TContainer, TLevel> _enveloppeGenerator;

    public BoundaryDiagramService(
        List<TContainer> diagramItems,
         Func<TContainer, TLevel, double> getXPos,
        Func<TContainer, TLevel, double> getXNeg)
    {
        _diagramItems = diagramItems;
        _getXPos = getXPos;
        _getXNeg = getXNeg;

        // Initialize sub-services
        var intersectionGen = new IntersectionLevelsGenerator<TContainer, TLevel>(
            FindOneIntersectionLevel);
        _levelService = new LevelsGenerator<TContainer, TLevel>(
            intersectionGen);
        _enveloppeGenerator = new EnveloppeValuesGenerator<TContainer, TLevel>(
         getXPos, getXNeg);
    }

    /// <summary>
    /// Single-getter form: the negative getter stays null, so crossings are sought only on the one
    /// value, and every result's XNeg ends at 0, the seed the extreme search starts from.
    /// </summary>
    public BoundaryDiagramService(
        List<TContainer> diagramItems,
         Func<TContainer, TLevel, double> getX)
    {
        _diagramItems = diagramItems;
        _getXPos = getX;
        _getXNeg = null;

        // Initialize sub-services
        var intersectionGen = new IntersectionLevelsGenerator<TContainer, TLevel>(
            FindOneIntersectionLevel);
        _levelService = new LevelsGenerator<TContainer, TLevel>(intersectionGen);
        _enveloppeGenerator = new EnveloppeValuesGenerator<TContainer, TLevel>(getX);
    }

    /// <summary>
    /// Levels come back ordered from the top Z down, which the envelope pass needs because its
    /// per-diagram pointers only move forward; with no levels the empty list is returned as is.
    /// </summary>
    public List<IBoundaryDiagramResult> Calculate()
    {
        List<IBoundaryDiagramResult> resLevels = _levelService.GetLevels(_diagramItems);
        if (resLevels.Count == 0)
            return resLevels;

        return _enveloppeGenerator.GetEnveloppes(_diagramItems, resLevels);
    }

    /// <summary>
    /// Tests one segment of container1 against one of container2 in the level/value plane, once per
    /// getter. It keeps only crossings strictly inside both segments' Z ranges, so touching ends
    /// and NaN results are dropped and the list holds zero, one or two levels.
    /// </summary>
    private List<double> FindOneIntersectionLevel(
        TContainer container1,
        TLevel sectionA1,
        TLevel sectionA2,
        TContainer container2,
        TLevel sectionB1,
        TLevel sectionB2)
    {
        List<double> zInterItems = [];
        double zInter;

        double zA1 = sectionA1.GetZ();
        double zA2 = sectionA2.GetZ();
        double zB1 = sectionB1.GetZ();
        double zB2 = sectionB2.GetZ();

        if (_getXNeg != null)
        {
            zInter = CalculationTools2D.GetIntersectionLevel(
                zA1,
                _getXNeg(container1, sectionA1), zA2, _getXNeg(container1, sectionA2),
                zB1, _getXNeg(container2, sectionB1), zB2, _getXNeg(container2, sectionB2)
            );


            if (CalculationTools2D.IsLevelInsideInterval(zInter, zA1, zA2, zB1, zB2))
                zInterItems.Add(zInter);
        }

        if (_getXPos != null)
        {
            zInter = CalculationTools2D.GetIntersectionLevel(
                zA1,
                _getXPos(container1, sectionA1), zA2, _getXPos(container1, sectionA2),
                zB1, _getXPos(container2, sectionB1), zB2, _getXPos(container2, sectionB2)
            );
            if (CalculationTools2D.IsLevelInsideInterval(zInter, zA1, zA2, zB1, zB2))
                zInterItems.Add(zInter);
        }
        return zInterItems;
    }
}
