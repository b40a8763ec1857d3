/*
 * Builds the shapes for the calculator view of a circular cage. It adds the cage outline and the
 * ring section, then one drawer for each bar item of the model's longitudinal bar, all in the
 * normal bar colour. The section geometry comes from the context. The ring and the wall distance
 * come from the model's transversal zone and the model itself.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Wall;
using System.Collections.Generic;
using SydeNo.InteractiveDrawing.Utils;

namespace Providers.DrawingService.CircularSection
{
    public class CurrentCalculatorCircularLongitudinalBarDrawingService : DrawingService<ICircularDesignParameters, IReinforcedConcreteCalculator>
    {
        public override IEnumerable<IDrawingObject> GetDrawingObjects()
        {
            var drawingObjects = new List<IDrawingObject>
            {
                new CircularCageDrawer(_context.CalculationParameters.CircularSectionGeometry, _scale),
                new CircularSectionDrawer(_context.CalculationParameters.CircularSectionGeometry, _model.TransversalZone.Ring, _model.MinimalDistanceWithWall, _scale)
            };

            // Bar drawers are added after the outline and the ring.
            foreach (var barItem in _model.LongitudinalBar.BarItems)
            {
                drawingObjects.Add(new CircularBarItemDrawer(barItem, _context.CalculationParameters.CircularSectionGeometry, _scale, ConstantsDrawing.LongitudinalBarNormalColor));
            }

            return drawingObjects;
        }
    }
}
