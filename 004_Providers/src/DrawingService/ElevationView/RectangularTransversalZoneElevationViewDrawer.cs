/*
 * Draws a transversal zone of a rectangular cage element in the elevation view as one short
 * horizontal line per transversal level. The lines sit in the element's even or odd column,
 * between its left and right bars. When the zone has more than one level, a Z dimension spans from
 * the first to the last level, labelled with the level count and the spacing.
 */
using System.Windows;
using System.Windows.Media;
using Common;
using CommonServiceLocator;
using Providers.DataFormater;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.InteractiveDrawing.ViewModel;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using UnitsNet.Units;

namespace Providers.DrawingService.ElevationView;

public class RectangularTransversalZoneElevationViewDrawer : DrawingObject<IRectangularTransversalZone>
{
    private readonly bool _isPair;
    private readonly double _zTopCage;
    private readonly IHasEnumSystem _hasEnumSystem;
    /// <summary>
    /// True only when this zone is the one selected in its element and that element is the one
    /// selected in the cage.
    /// </summary>
    private bool IsSelected
    {
        get
        {
            return Item == Item.ParentRectangularCageElement.CurrentTransversalZoneSelected &&
                Item.ParentCageElement == Item.ParentRectangularCage.CurrentElementSelected;
        }
    }
    private Brush Color
    {
        get
        {
            if (IsSelected)
                return ConstantsDrawing.SelectedColor;
            return Brushes.Gray;
        }
    }
    public RectangularTransversalZoneElevationViewDrawer(IRectangularTransversalZone item, IScalingParameters scale, IHasEnumSystem hasEnumSystem, double zTopCage, bool isPair) : base(item, scale)
    {
        _zTopCage = zTopCage;
        _isPair = isPair;
        _hasEnumSystem = hasEnumSystem;
        _toolTip = new DrawingToolTip(LocalizationProvider.Get("TransversalZones"));
    }
    protected override void Draw()
    {
        // The column reference is 3W/8 for an even element or 6W/8 for an odd one, with W as the
        // visible width. The lines run from 0.75 to 0.25 of an eighth to the left of that
        // reference, so W 800 gives 225 to 275 in an even column.
        var xEnd = _scale.CanvasWidth / _scale.Scale / 8;
        if (_isPair)
            xEnd += _scale.CanvasWidth / _scale.Scale / 8 * 2;
        else
            xEnd += _scale.CanvasWidth / _scale.Scale / 8 * 5;
        var xStart = xEnd - _scale.CanvasWidth / _scale.Scale / 8*0.75;
        xEnd -= _scale.CanvasWidth / _scale.Scale / 8 * 0.25;
        
        var transversalLevels = Item.GetTransversalLevels();
        if (transversalLevels.Count == 0)
            return;
        for (var i = 0; i < transversalLevels.Count; i++)
        {
            var transversalLevel = transversalLevels[i];
            // In an unselected zone, the first and last levels are black and the rest grey; a
            // one-level zone has only index 0 in black. A selected zone uses the selected colour
            // for every level.
            var color = (!IsSelected && (i == 0 || (transversalLevels.Count != 1 && i == transversalLevels.Count - 1))) ? Brushes.Black : Color;
            var transversalZoneDesignParameterItem = new ReactivePath
            {
                Geometry = new LineGeometry(new Point(xEnd, _zTopCage - transversalLevel.Meters), new Point(xStart, _zTopCage - transversalLevel.Meters)),
                Thickness = 0.05,
                Color = color,
                ColorOnSelection = Brushes.Orange,
            };
            _shapes.Add(transversalZoneDesignParameterItem);
        }

        if (transversalLevels.Count > 1)
        {
            string text;
            if (_hasEnumSystem.UnitSystem == EnumUnitSystem.Metric)
                text = $"{transversalLevels.Count} x {Item.Spacing.Meters} m";
            else
                text = $"{transversalLevels.Count} x {Item.Spacing.Feet} ft";

            DrawDistanceOnZ(_zTopCage - transversalLevels[0].Meters,
                _zTopCage - transversalLevels[transversalLevels.Count - 1].Meters,  
                xStart, 
                text,
                false,
                10, false, TextVerticalAlignment.Middle);
        }
    }
}
