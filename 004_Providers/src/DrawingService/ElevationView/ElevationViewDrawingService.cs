/*
 * Builds the elevation view of a rectangular cage: a vertical scale plus one drawer per
 * longitudinal bar and per transversal zone of each cage element. Z values become canvas positions
 * by being subtracted from the cage top, so the top of the cage sits at y = 0. Consecutive
 * elements alternate between an even and an odd column. The first and last elements are flagged so
 * that bar labels can be aligned at the ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.InteractiveDrawing.ViewModel;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using UnitsNet;

namespace Providers.DrawingService.ElevationView;
public class ElevationViewDrawingService : DrawingService<IRectangularCage, IScageProject>
{
    public override IEnumerable<IDrawingObject> GetDrawingObjects()
    {
        if (_model == null)
            return new List<IDrawingObject>();
                        
        var drawings = new List<IDrawingObject>();
        var zTop = _model.GetZTop().Meters;
        // The scale spans from the cage bottom (top minus height) up to the top; it is reassigned
        // as a side effect on every call.
        ScaleDrawingObject = new ScaleDrawingObject(new Scale("Z", zTop - _model.GetHeight().Meters, zTop),
            _scale, _hasEnumSystem);
        for (var i = 0; i < _model.CageElementItems.Count; i++)
        {
            var cageElementItem = _model.CageElementItems[i];
            // Bars are split by side so that each one gets its index and the bar count on its
            // side, which together spread the bars across their column.
            var llLeft = cageElementItem.GetLongitudinalBarItems().Where(x => x.Side == EnumSide.Left).ToList();
            for (var j = 0; j < llLeft.Count; j++)
            {
                var longitudinalBar = llLeft[j];
                drawings.Add(new RectangularLongitudinalBarElevationViewDrawer(longitudinalBar, _scale, _hasEnumSystem, j, llLeft.Count, zTop, i % 2 == 0, i == 0, i == _model.CageElementItems.Count - 1));
            }
            var llRight = cageElementItem.GetLongitudinalBarItems().Where(x => x.Side == EnumSide.Right).ToList();
            for (var j = 0; j < llRight.Count; j++)
            {
                var longitudinalBar = llRight[j];
                drawings.Add(new RectangularLongitudinalBarElevationViewDrawer(longitudinalBar, _scale, _hasEnumSystem, j, llRight.Count, zTop, i % 2 == 0, i == 0, i == _model.CageElementItems.Count - 1));
            }
            foreach (var transversalZone in cageElementItem.GetTransversalZoneItems())
            {
                                    drawings.Add(new RectangularTransversalZoneElevationViewDrawer(transversalZone, _scale, _hasEnumSystem, zTop, i % 2 == 0));                                
            }
        }
        
        return drawings;
    }    
}
