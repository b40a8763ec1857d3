/*
 * Builds the drawing shown while one longitudinal bar is current. Concreting columns come first.
 * Then come the transverse items of a single zone that overlaps the bar's height, if there is one.
 * Last come all bar groups of the cage, produced by RectangularLongitudinalBarGroupGenerator for
 * each group position, bed and side.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;
using SydeNo.InteractiveDrawing.Utils;

namespace Providers.DrawingService;

public class CurrentRectangularLongitudinalBarScageDrawingService : DrawingService<IRectangularLongitudinalBar, IScageProject>
{
    public override IEnumerable<IDrawingObject> GetDrawingObjects()
    {
        List<IDrawingObject> res = [];
        foreach (IConcretingColumn concretingColumn in _model.ParentCage.ConcretingColumnItems)
        {
            res.Add(new ConcretingColumnDrawer(concretingColumn, _scale, _hasEnumSystem));
        }

        IRectangularTransversalZone? curTransversal = null;

        // A zone spans from Ztop - height up to Ztop, and touching ends count as overlap. When
        // several zones overlap, the last one enumerated wins. Example: a bar from 0 to 3 matches
        // a zone from 0 to 2 and a zone from 2 to 5, and the second is kept.
        foreach (IRectangularTransversalZone trans in _model.ParentRectangularCageElement.GetTransversalZoneItems())
        {
            if (_model.Zbottom <= trans.Ztop && _model.Ztop >= (trans.Ztop - trans.GetHeight()))
            {
                curTransversal = trans;
            }
        }

        // When no zone overlaps the bar, no hoops, stirrups or cross ties are drawn.
        if (curTransversal is not null)
        {
            foreach (IHoop item in curTransversal.OverlappingHoopItems)
            {
                res.Add(new HoopDrawer(item, _scale, _hasEnumSystem));
            }

            foreach (IHoop item in curTransversal.HoopItems)
            {
                res.Add(new HoopDrawer(item, _scale, _hasEnumSystem));
            }

            foreach (IStirrup item in curTransversal.StirrupItems)
            {
                res.Add(new StirrupDrawer(item, curTransversal, _context.CalculationParameters.RectangularSectionGeometry, _scale, _hasEnumSystem));
            }

            foreach (ICrossTie item in curTransversal.CrossTieItems)
            {
                res.Add(new CrossTieDrawer(item, curTransversal, _context.CalculationParameters.RectangularSectionGeometry, _scale, _hasEnumSystem));
            }
        }

        // Every bed from 1 to MaxNumberOfBedPerSize is tried on both sides for each position.
        // Empty combinations are left to the generator.
        for (int i = 0; i < _model.ParentRectangularCage.BarGroupPositionItems.Count; i++)
        {
            IBarGroupPosition item = _model.ParentRectangularCage.BarGroupPositionItems[i];

            for (int j = 1; j <= RectangularCage.MaxNumberOfBedPerSize; j++)
            {
                RectangularLongitudinalBarGroupGenerator drawer = new(item, _model.ParentRectangularCage, _model, EnumSide.Right, j, _scale, i + 1);
                res.AddRange(drawer.GetDrawers());

                drawer = new(item, _model.ParentRectangularCage, _model, EnumSide.Left, j, _scale, i + 1);
                res.AddRange(drawer.GetDrawers());
            }
        }

        return res;
    }
}
