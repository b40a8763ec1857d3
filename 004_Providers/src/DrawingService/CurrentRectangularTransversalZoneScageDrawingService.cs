/*
 * Builds the drawing for one rectangular transversal zone. It adds the parent cage's concreting
 * columns, then this zone's overlapping hoops, hoops, stirrups and cross ties in that order. The
 * longitudinal bar groups of the whole cage follow, generated by TransversalZoneGroupGenerator for
 * each group position, bed and side.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.SharedCage;
using SydeNo.InteractiveDrawing.Utils;

namespace Providers.DrawingService;

public class CurrentRectangularTransversalZoneScageDrawingService 
    : DrawingService<IRectangularTransversalZone, IScageProject>
{
    public override IEnumerable<IDrawingObject> GetDrawingObjects()
    {
        List<IDrawingObject> res = [];

        foreach (IConcretingColumn concretingColumn in _model.ParentCage.ConcretingColumnItems)
        {
            res.Add(new ConcretingColumnDrawer(concretingColumn, _scale, _hasEnumSystem));
        }

        foreach (IHoop item in _model.OverlappingHoopItems)
        {
            res.Add(new HoopDrawer(item, _scale, _hasEnumSystem));
        }

        foreach (IHoop item in _model.HoopItems)
        {
            res.Add(new HoopDrawer(item, _scale, _hasEnumSystem));
        }

        foreach (IStirrup item in _model.StirrupItems)
        {
            // The zone itself is passed to the stirrup and cross-tie drawers, which validate
            // against it.
            res.Add(new StirrupDrawer(item, _model, _context.CalculationParameters.RectangularSectionGeometry, _scale, _hasEnumSystem));
        }

        foreach (ICrossTie item in _model.CrossTieItems)
        {
            res.Add(new CrossTieDrawer(item, _model, _context.CalculationParameters.RectangularSectionGeometry, _scale, _hasEnumSystem));
        }

        // The group number is the 1-based index of the position. Beds run from 1 to
        // MaxNumberOfBedPerSize inclusive, and each one gets a right-side and a left-side
        // generator.
        for (int i = 0; i < _model.ParentRectangularCage.BarGroupPositionItems.Count; i++)
        {
            IBarGroupPosition item = _model.ParentRectangularCage.BarGroupPositionItems[i];

            for (int j = 1; j <= RectangularCage.MaxNumberOfBedPerSize; j++)
            {
                TransversalZoneGroupGenerator drawer = new(item, _model.ParentRectangularCage, _model, ScageBusinessLibrary.Shared.EnumSide.Right, j, _scale, i + 1);
                res.AddRange(drawer.GetDrawers());

                drawer = new(item, _model.ParentRectangularCage, _model, ScageBusinessLibrary.Shared.EnumSide.Left, j, _scale, i + 1);
                res.AddRange(drawer.GetDrawers());
            }
        }
        return res;
    }
}
