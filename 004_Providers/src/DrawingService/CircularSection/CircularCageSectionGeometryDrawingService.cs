/*
 * Collects the drawing objects for a circular cage section at the cage's selected personalised
 * level, with all data taken from the project. The outline is always drawn. The ring section and,
 * when ShowSlsStress is set, the SLS stress distribution are added only if the zone at that level
 * is circular. Every bar item of every longitudinal bar at the same level is then added.
 */
using System.Collections.Generic;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Results.Circular;
using SydeNo.InteractiveDrawing.Utils;

namespace Providers.DrawingService.CircularSection;

public class CircularCageSectionGeometryDrawingService : DrawingService<ICircularLoadSectionResult, IScageProject>,
    ICircularCageSectionGeometrySlsStressDrawingService
{
    public bool ShowSlsStress { get; set; }
    public override IEnumerable<IDrawingObject> GetDrawingObjects()
    {
        var drawings = new List<IDrawingObject>();
        // With no level selected, GetValueOrDefault passes the default value of the level type;
        // the cast yields null when the zone at that level is not circular.
        var circularTransversalZone = _context.CircularCage.GetTransversalZoneAt(_context.CircularCage.SelectedPersonnalizedLevel.GetValueOrDefault()) as ICircularTransversalZone;
        drawings.Add(new CircularCageDrawer(_context.CalculationParameters.CircularSectionGeometry, _scale));
        if (circularTransversalZone != null)
        {
            drawings.Add(new CircularSectionDrawer(_context.CalculationParameters.CircularSectionGeometry,
                circularTransversalZone.Ring, _context.CircularCage.CageProperties.MinimalDistanceWithWall, _scale));
            if (ShowSlsStress)
                drawings.Add(new CircularSectionSlsStressDistributionDrawer(_model, _context.CalculationParameters.CircularSectionGeometry, _context.CircularCage.CageProperties.MinimalDistanceWithWall, _scale));
        }
        foreach (var longitudinalBar in _context.CircularCage.GetLongitudinalBarAt(_context.CircularCage.SelectedPersonnalizedLevel.GetValueOrDefault()))
        {
            foreach (var longitudinalBarItem in longitudinalBar.BarItems)
            {
                drawings.Add(new CircularBarItemDrawer(longitudinalBarItem, _context.CalculationParameters.CircularSectionGeometry, _scale, ConstantsDrawing.LongitudinalBarNormalColor));
            }
        }
        return drawings;
    }
}
