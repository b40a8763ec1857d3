/*
 * Builds the full drawing for one rectangular cage element. It adds the parent cage's concreting
 * columns, then the transverse reinforcement of every zone in the element, then the longitudinal
 * bar groups through ElementGroupGenerator. The order of the returned list is the order in which
 * objects are added. The model, scale, unit system and calculation context come from the
 * DrawingService base.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;
using SydeNo.InteractiveDrawing.Utils;

namespace Providers.DrawingService;

public class CurrentElementScageDrawingService : DrawingService<IRectangularCageElement, IScageProject>
{
    public override IEnumerable<IDrawingObject> GetDrawingObjects()
    {
        List<IDrawingObject> res = [];

        foreach (IConcretingColumn concretingColumn in _model.ParentCage.ConcretingColumnItems)
        {
            res.Add(new ConcretingColumnDrawer(concretingColumn, _scale, _hasEnumSystem));
        }

        // Each kind gets its own pass over the zones. As a result, all overlapping hoops from
        // every zone come before all hoops, then all stirrups, then all cross ties.
        foreach (IRectangularTransversalZone trans in _model.GetTransversalZoneItems())
        {
            foreach (IHoop item in trans.OverlappingHoopItems)
            {
                res.Add(new HoopDrawer(item, _scale, _hasEnumSystem));
            }
        }

        foreach (IRectangularTransversalZone trans in _model.GetTransversalZoneItems())
        {
            foreach (IHoop item in trans.HoopItems)
            {
                res.Add(new HoopDrawer(item, _scale, _hasEnumSystem));
            }
        }
        foreach (IRectangularTransversalZone trans in _model.GetTransversalZoneItems())
        {
            foreach (IStirrup item in trans.StirrupItems)
            {
                // Stirrups and cross ties also need their own zone and the project's section
                // geometry, because their drawers validate against both.
                res.Add(new StirrupDrawer(item, trans, _context.CalculationParameters.RectangularSectionGeometry, _scale, _hasEnumSystem));
            }
        }

        foreach (IRectangularTransversalZone trans in _model.GetTransversalZoneItems())
        {
            foreach (ICrossTie item in trans.CrossTieItems)
            {
                res.Add(new CrossTieDrawer(item, trans, _context.CalculationParameters.RectangularSectionGeometry, _scale, _hasEnumSystem));
            }
        }

        // One generator is made per group position, bed and side. Example: 3 positions with 2 beds
        // per size give 12 generators. The group number is 1-based.
        for (int i = 0; i < _model.ParentRectangularCage.BarGroupPositionItems.Count; i++)
        {
            IBarGroupPosition item = _model.ParentRectangularCage.BarGroupPositionItems[i];

            for (int j = 1; j <= RectangularCage.MaxNumberOfBedPerSize; j++)
            {
                ElementGroupGenerator drawer = new(item, _model.ParentRectangularCage, _model, EnumSide.Right, j, _scale, i + 1);
                res.AddRange(drawer.GetDrawers());

                drawer = new(item, _model.ParentRectangularCage, _model, EnumSide.Left, j, _scale, i + 1);
                res.AddRange(drawer.GetDrawers());
            }
        }

        return res;
    }
}
