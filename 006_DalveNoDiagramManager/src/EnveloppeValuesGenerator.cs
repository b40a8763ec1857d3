/*
 * Forwards envelope requests to an ExtremeValuesGenerator built with the same getters; passing one
 * getter leaves out the negative side, so every XNeg comes back as 0.
 */
using System;
using System.Collections.Generic;
using UnitsNet;

namespace DalveNo.DiagramManager;

public class EnveloppeValuesGenerator<TContainer, TLevel>
    where TContainer : IDiagram<TLevel>
    where TLevel : class, IDiagramEntry
{

    private readonly ExtremeValuesGenerator<TContainer, TLevel> _extremeValuesService;

    public EnveloppeValuesGenerator(Func<TContainer, TLevel, double> getXPos, Func<TContainer, TLevel, double> getXNeg)
    {
        _extremeValuesService = new ExtremeValuesGenerator<TContainer, TLevel>(getXPos, getXNeg);
    }
    public EnveloppeValuesGenerator(Func<TContainer, TLevel, double> getX)
    {
        _extremeValuesService = new ExtremeValuesGenerator<TContainer, TLevel>(getX);
    }

    /// <summary>
    /// Fills and returns the very result objects in resOrderedDiagram, which must be sorted from
    /// the top Z down.
    /// </summary>
    public List<IBoundaryDiagramResult> GetEnveloppes(List<TContainer> originalDiagramItems, List<IBoundaryDiagramResult> resOrderedDiagram)
    {
        return _extremeValuesService.GenerateExtremeValues(originalDiagramItems, resOrderedDiagram);

    }
}
