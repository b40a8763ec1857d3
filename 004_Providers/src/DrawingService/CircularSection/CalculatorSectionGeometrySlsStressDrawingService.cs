/*
 * Collects the drawing objects for the SLS stress view of a circular section. The geometry comes
 * from the calculator context, while the ring, wall distance and bars come from design parameters
 * passed in separately. SetModel has to run before GetDrawingObjects, because GetDrawingObjects
 * reads the stored design parameters. The list holds the outline, then the ring section, then the
 * stress distribution, then one drawer per longitudinal bar item.
 */
using System.Collections.Generic;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Wall;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.ModelUtils;
using UnitsNet;

namespace Providers.DrawingService.CircularSection;

public class CalculatorSectionGeometrySlsStressDrawingService : DrawingService<ICircularLoadSectionResult, IReinforcedConcreteCalculator>, ICalculatorSectionGeometrySlsStressDrawingService
{
    private ICircularDesignParameters _designParameters;
    public override IEnumerable<IDrawingObject> GetDrawingObjects()
    {
        var drawings = new List<IDrawingObject>();
        drawings.Add(new CircularCageDrawer(_context.CalculationParameters.CircularSectionGeometry, _scale));
        drawings.Add(new CircularSectionDrawer(_context.CalculationParameters.CircularSectionGeometry, _designParameters.TransversalZone.Ring, _designParameters.MinimalDistanceWithWall, _scale));
        drawings.Add(new CircularSectionSlsStressDistributionDrawer(_model, _context.CalculationParameters.CircularSectionGeometry, _designParameters.MinimalDistanceWithWall, _scale));
        foreach (var longitudinalBarItem in _designParameters.LongitudinalBar.BarItems)
        {
            drawings.Add(new CircularBarItemDrawer(longitudinalBarItem, _context.CalculationParameters.CircularSectionGeometry, _scale, ConstantsDrawing.LongitudinalBarNormalColor));
        }
        return drawings;
    }
    /// <summary>
    /// Declared with new, so it hides the base SetModel rather than overriding it; a call made
    /// through the base type reaches only the base version and leaves the design parameters unset.
    /// </summary>
    public new void SetModel(ICircularLoadSectionResult model, ICircularDesignParameters designParameters, IReinforcedConcreteCalculator context, IScalingParameters scale, IHasEnumSystem hasEnumSystem)
    {
        _designParameters = designParameters;
        base.SetModel(model, context, scale, hasEnumSystem);
    }
}
