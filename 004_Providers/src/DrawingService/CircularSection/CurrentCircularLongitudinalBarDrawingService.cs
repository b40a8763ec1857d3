/*
 * Builds the shapes for the cage editor view of a circular section. It adds the cage outline and
 * the ring of the selected element's current transversal zone. When a longitudinal bar is
 * selected, it also adds the bars of every other longitudinal bar whose level range meets the
 * selected bar's, coloured by how the two ranges relate. The selected bar's items are added last
 * in the selection colour.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.CircularCage;
using System.Collections.Generic;
using SydeNo.InteractiveDrawing.Utils;

namespace Providers.DrawingService.CircularSection
{
    public class CurrentCircularLongitudinalBarDrawingService : DrawingService<ICircularCage, IScageProject>
    {
        public override IEnumerable<IDrawingObject> GetDrawingObjects()
        {
            var drawingObjects = new List<IDrawingObject>
            {
                new CircularCageDrawer(_context.CalculationParameters.CircularSectionGeometry, _scale),
                new CircularSectionDrawer(_context.CalculationParameters.CircularSectionGeometry, _model.CurrentElementSelected?.CurrentTransversalZoneSelected?.Ring, _model.CageProperties.MinimalDistanceWithWall, _scale),
            };

            if (_model.CurrentElementSelected?.CurrentLongitudinalBarSelected is not null)
            {
                // Other bars are compared only when the selected element has a level set, meaning
                // Ztop or Zbottom is nonzero.
                if (_model.CurrentElementSelected.Ztop.Meters != 0 || _model.CurrentElementSelected.Zbottom.Meters != 0)
                {
                    foreach (var item in _model.CageElementItems)
                    {
                        foreach (var longitudinalBar in item.GetLongitudinalBarItems())
                        {
                            // The selected bar is skipped here because it is added at the end in
                            // the selection colour.
                            if (longitudinalBar == _model.CurrentElementSelected.CurrentLongitudinalBarSelected)
                            {
                                continue;
                            }

                            // A bar whose Ztop and Zbottom are both zero has no level range and is
                            // not drawn.
                            if (longitudinalBar.Ztop.Meters != 0 || longitudinalBar.Zbottom.Meters != 0)
                            {
                                System.Windows.Media.Brush? color = null;

                                // && binds tighter than ||, so this checks whether either range
                                // contains the other. For example, with the selected bar at top 5
                                // m and bottom 2 m, a bar at 4 to 3 or at 6 to 1 counts as
                                // overlapping.
                                if (longitudinalBar.Ztop <= _model.CurrentElementSelected.CurrentLongitudinalBarSelected.Ztop 
                                    && longitudinalBar.Zbottom >= _model.CurrentElementSelected.CurrentLongitudinalBarSelected.Zbottom
                                    || longitudinalBar.Ztop >= _model.CurrentElementSelected.CurrentLongitudinalBarSelected.Ztop 
                                    && longitudinalBar.Zbottom <= _model.CurrentElementSelected.CurrentLongitudinalBarSelected.Zbottom)
                                {
                                    color = ConstantsDrawing.LongitudinalBarOverlappingColor;
                                }
                                else if (longitudinalBar.Ztop <= _model.CurrentElementSelected.CurrentLongitudinalBarSelected.Ztop
                                    && longitudinalBar.Ztop >= _model.CurrentElementSelected.CurrentLongitudinalBarSelected.Zbottom)
                                {
                                    color = ConstantsDrawing.LongitudinalBarBelowColor;
                                }
                                else if (!(longitudinalBar.Zbottom <= _model.CurrentElementSelected.CurrentLongitudinalBarSelected.Ztop
                                    && longitudinalBar.Zbottom >= _model.CurrentElementSelected.CurrentLongitudinalBarSelected.Zbottom))
                                {
                                    continue;
                                }
                                else
                                {
                                    // Only the bottom lies inside the range, as for a bar at 7 to
                                    // 4 against 5 to 2, which comes down from above.
                                    color = ConstantsDrawing.LongitudinalBarAboveColor;
                                }

                                foreach (var barItem in longitudinalBar.BarItems)
                                {
                                    drawingObjects.Add(new CircularBarItemDrawer(barItem, _context.CalculationParameters.CircularSectionGeometry, _scale, color));
                                }
                            }
                        }
                    }
                }

                // The selected bar's items are added after all the others.
                foreach (var barItem in _model.CurrentElementSelected.CurrentLongitudinalBarSelected.BarItems)
                {
                    drawingObjects.Add(new CircularBarItemDrawer(barItem, _context.CalculationParameters.CircularSectionGeometry, _scale, ConstantsDrawing.SelectedColor));
                }
            }

            return drawingObjects;
        }
    }
}
