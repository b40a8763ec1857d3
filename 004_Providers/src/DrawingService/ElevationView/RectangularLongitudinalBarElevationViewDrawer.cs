/*
 * Draws one longitudinal bar of a rectangular cage element in the elevation view as a thin
 * vertical rectangle from its top Z to its bottom Z. A dimension label gives the bar count, bar
 * type, length and Z range. The horizontal slot comes from the bar's side, its index among the
 * bars on that side, and whether its element is in the even or odd column. The width follows the
 * option for overall or nominal diameter.
 */
using System.Windows;
using System.Windows.Media;
using CommonServiceLocator;
using Providers.DataFormater;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Shared;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.InteractiveDrawing.ViewModel;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using UnitsNet.Units;

namespace Providers.DrawingService.ElevationView;
public class RectangularLongitudinalBarElevationViewDrawer : DrawingObject<IRectangularLongitudinalBar>
{
    private readonly bool _isPair;
    private readonly int _position;
    private readonly int _nbBarTotal;
    private readonly double _zTopCage;
    private readonly IHasEnumSystem _hasEnumSystem;
    private readonly bool _isFirst;
    private readonly bool _isLast;
    /// <summary>
    /// Highlighted only when this bar is the one selected in its element and that element is the
    /// one selected in the cage.
    /// </summary>
    private Brush Color
    {
        get
        {
            if (Item == Item.ParentRectangularCageElement.CurrentLongitudinalBarSelected &&
                Item.ParentCageElement == Item.ParentRectangularCage.CurrentElementSelected)
                return ConstantsDrawing.SelectedColor;            
            return Brushes.Gray;
        }
    }
    public RectangularLongitudinalBarElevationViewDrawer(IRectangularLongitudinalBar item, IScalingParameters scale, IHasEnumSystem hasEnumSystem, int position, int nbBarTotal, double zTopCage, bool isPair, bool isFirst, bool isLast) :
        base(item, scale)
    {
        _isPair = isPair;
        _position = position;
        _nbBarTotal = nbBarTotal;
        _zTopCage = zTopCage;
        _hasEnumSystem = hasEnumSystem;
        _isFirst = isFirst;
        _isLast = isLast;
        _toolTip = new DrawingToolTip(LocalizationProvider.Get("LongitudinalBars"));
    }
    protected override void Draw()
    {
        double diameterUsedForSteelBarRepresentation;
        if (ServiceLocator.Current.GetInstance<IOptionFile>().DiameterUsedForSteelBarRepresentation == EnumDiameterSteelBarRepresentation.OverallDiameter)
            diameterUsedForSteelBarRepresentation = Item.BarType.OverallDiameter.Centimeters;
        else
            diameterUsedForSteelBarRepresentation = Item.BarType.NominalDiameter.Centimeters;
        // Converts the diameter from centimetres to canvas units, so the bar width stays a fixed
        // share of the canvas width.
        diameterUsedForSteelBarRepresentation *= _scale.CanvasWidth / 500 / _scale.Scale;

        // With W as the visible width (canvas width over scale), bar j of n starts at W/8/n·j plus
        // a margin of 10/Scale, within one eighth of W. Example: W 800, Scale 1 and n 2 give 10
        // and 60.
        var xStart = _scale.CanvasWidth / _scale.Scale / 8 / _nbBarTotal * _position + 10 / _scale.Scale;
        
        if (Item.Side == EnumSide.Left && _isPair)
            xStart = _scale.CanvasWidth / _scale.Scale / 8 * 2 - xStart;
        // Left bars are mirrored back from 2W/8 (even column) or 5W/8 (odd column), and right bars
        // are shifted by 3W/8 or 6W/8. In the example's even column, left bars land at 190 and 140
        // and right bars at 310 and 360.
        if (Item.Side == EnumSide.Left && !_isPair)
            xStart = _scale.CanvasWidth / _scale.Scale / 8 * 5 - xStart;
        else if (Item.Side == EnumSide.Right && _isPair)
            xStart += _scale.CanvasWidth / _scale.Scale / 8 * 3;
        else if (Item.Side == EnumSide.Right && !_isPair)
            xStart += _scale.CanvasWidth / _scale.Scale / 8 * 6;
        // Left bars extend to the right of xStart and right bars to its left, so each side grows
        // toward the transversal zone lines between them.
        var rectangularLongitudinalBar = new ReactivePath
        {
            Geometry = new RectangleGeometry(new Rect(new Point(xStart, _zTopCage - Item.Ztop.Meters), new Point(Item.Side == EnumSide.Left ? xStart + diameterUsedForSteelBarRepresentation : xStart - diameterUsedForSteelBarRepresentation, _zTopCage - Item.Zbottom.Meters))),
            Thickness = 0.002 * _scale.CanvasWidth / _scale.Scale,
            Color = Color,
            ColorOnSelection = Brushes.Orange
        };
        _shapes.Add(rectangularLongitudinalBar);

        var text = $"{Item.BarItems.Count} {Item.BarType.Name}   L = ";

        // Both unit systems format through the MeterLength format with the current unit system;
        // only the suffix written after the values differs.
        if (_hasEnumSystem.UnitSystem == EnumUnitSystem.Metric)
            text += $"{Providers.DataFormater.DataFormatter.Formater(Item.GetHeight(), EnumDataFormat.MeterLength).Get(_hasEnumSystem.UnitSystem, "")} m, Z = {Providers.DataFormater.DataFormatter.Formater(Item.Ztop, EnumDataFormat.MeterLength).Get(_hasEnumSystem.UnitSystem, "")} m / {Providers.DataFormater.DataFormatter.Formater(Item.Zbottom, EnumDataFormat.MeterLength).Get(_hasEnumSystem.UnitSystem, "")} m";
        else
            text += $"{Providers.DataFormater.DataFormatter.Formater(Item.GetHeight(), EnumDataFormat.MeterLength).Get(_hasEnumSystem.UnitSystem, "")} ft, Z = {Providers.DataFormater.DataFormatter.Formater(Item.Ztop, EnumDataFormat.MeterLength).Get(_hasEnumSystem.UnitSystem, "")} ft / {Providers.DataFormater.DataFormatter.Formater(Item.Zbottom, EnumDataFormat.MeterLength).Get(_hasEnumSystem.UnitSystem, "")} ft";

        // The label sits at the top for the first element, at the bottom for the last, and in the
        // middle for a lone element or any element in between.
        var cartoucheDisplay = TextVerticalAlignment.Middle;
        if (_isFirst && _isLast)
            cartoucheDisplay = TextVerticalAlignment.Middle;
        else if (_isLast)
            cartoucheDisplay = TextVerticalAlignment.Bottom;
        else if (_isFirst)
            cartoucheDisplay = TextVerticalAlignment.Top;
        // For either side, the dimension is placed at the rectangle's left edge.
        DrawDistanceOnZ(_zTopCage - Item.Ztop.Meters, 
            _zTopCage - Item.Zbottom.Meters,
            Item.Side == EnumSide.Left ?  xStart : xStart - diameterUsedForSteelBarRepresentation,
            text,
            false,
            10, false, cartoucheDisplay);
    }
}
