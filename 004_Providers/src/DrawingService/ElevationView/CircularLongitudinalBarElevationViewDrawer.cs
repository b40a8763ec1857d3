/*
 * Draws one longitudinal bar group of a circular cage as a rectangle in the elevation view and
 * labels it with a vertical dimension. The width comes from the mean bar diameter and the x
 * position from the group's slot in its element's column. The vertical extent runs between the
 * group's top and bottom levels, measured down from the cage top. The label lists the bar count
 * per type name, then the length and both levels in metres or feet.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using CommonServiceLocator;
using Providers.DataFormater;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.SharedCage;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.InteractiveDrawing.ViewModel;
using SydeNo.Localisation;
using SydeNo.ModelUtils;

namespace Providers.DrawingService.ElevationView;

public class CircularLongitudinalBarElevationViewDrawer : DrawingObject<ScageBusinessLibrary.CircularCage.ICircularLongitudinalBar>
{
	private readonly bool _isPair;
	private readonly int _position;
	private readonly int _nbBarTotal;
	private readonly double _zTopCage;
	private readonly IHasEnumSystem _hasEnumSystem;
	private readonly bool _isFirst;
	private readonly bool _isLast;

	/// <summary>
	/// The selection colour applies only when this group is its element's selected group and that
	/// element is the cage's selected element; otherwise the group is gray.
	/// </summary>
	private Brush Color => ReferenceEquals(Item, Item.ParentCircularCageElement.CurrentLongitudinalBarSelected) &&
	                       ReferenceEquals(Item.ParentCageElement, Item.ParentCircularCage.CurrentElementSelected) ? ConstantsDrawing.SelectedColor : Brushes.Gray;

	public CircularLongitudinalBarElevationViewDrawer(ScageBusinessLibrary.CircularCage.ICircularLongitudinalBar item, IScalingParameters scale,
		IHasEnumSystem hasEnumSystem,
		int position, int nbBarTotal, double zTopCage, bool isPair, bool isFirst, bool isLast) :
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
		// A bar group whose levels are both zero (not set) cannot be placed, so nothing is drawn for it.
		if (Item.Ztop.Meters == 0 && Item.Zbottom.Meters == 0)
		{
			return;
		}

		IOptionFile file = ServiceLocator.Current.GetInstance<IOptionFile>();
		double diameter = 0;
		IDictionary<string, int> barTypes = new Dictionary<string, int>();
		foreach (ScageBusinessLibrary.CircularCage.IPositionedBarType barItem in Item.BarItems)
		{
			// The option file decides whether the overall or the nominal diameter, in centimetres,
			// feeds the width. Bar counts per type name are gathered in the same pass.
			if (file.DiameterUsedForSteelBarRepresentation == EnumDiameterSteelBarRepresentation.OverallDiameter)
			{
				diameter += barItem.BarType.OverallDiameter.Centimeters;
			}
			else
			{
				diameter += barItem.BarType.NominalDiameter.Centimeters;
			}

			if (!barTypes.ContainsKey(barItem.BarType.Name))
			{
				barTypes.Add(barItem.BarType.Name, 1);
			}
			else
			{
				barTypes[barItem.BarType.Name]++;
			}
		}

		// Scales the mean diameter to the canvas: two bars of 2.0 and 3.0 cm, with CanvasWidth
		// 1000 and Scale 1, give 2.5 * 1000 / 500 = 5 units.
		diameter = diameter / Item.BarItems.Count * _scale.CanvasWidth / 500 / _scale.Scale;
		// Sets the group's offset inside its column. With CanvasWidth 600, Scale 1, three groups
		// and position 1: 600/6/3*1 + 10 = 43.33. A pair element then sits at 200 - 43.33 = 156.67
		// and an odd one at 500 - 43.33 = 456.67, so later groups lie further left.
		double startX = _scale.CanvasWidth / _scale.Scale / 6 / _nbBarTotal * _position + 10/_scale.Scale;
		if (_isPair)
		{
			startX = _scale.CanvasWidth / _scale.Scale / 6 * 2 - startX;
		}
		else
		{
			startX = _scale.CanvasWidth / _scale.Scale / 6 * 5 - startX;
		}
		// The rectangle extends leftward from startX by the scaled diameter.
		ReactivePath reactivePath = new ReactivePath()
		{
			Geometry = new RectangleGeometry(new Rect(new Point(startX, _zTopCage - Item.Ztop.Meters), new Point(startX - diameter,_zTopCage - Item.Zbottom.Meters))),
			Thickness = 0.002 * _scale.CanvasWidth / _scale.Scale,
			Color = Color,
			ColorOnSelection = Brushes.Orange
		};

		_shapes.Add(reactivePath);

		string barCount = "";
		int i = 0;
		foreach (var barItem in barTypes)
		{
			// Builds text such as "2 A + 1 B", putting " + " after every type except the last.
			barCount += $"{barItem.Value} {barItem.Key}";
			if (i < barTypes.Count - 1)
			{
				barCount += " + ";
			}

			i++;
		}
		barCount += " ";
		if (_hasEnumSystem.UnitSystem == EnumUnitSystem.Metric)
		{
			barCount += $"L = {Item.GetHeight().Formater(EnumDataFormat.MeterLength).Get(_hasEnumSystem.UnitSystem, "")} m, Z = {Item.Ztop.Formater(EnumDataFormat.MeterLength).Get(_hasEnumSystem.UnitSystem, "")} m / {Item.Zbottom.Formater(EnumDataFormat.MeterLength).Get(_hasEnumSystem.UnitSystem, "")} m";
		}
		else
		{
			barCount += $"L = {Item.GetHeight().Formater(EnumDataFormat.MeterLength).Get(_hasEnumSystem.UnitSystem, "")} ft, Z = {Item.Ztop.Formater(EnumDataFormat.MeterLength).Get(_hasEnumSystem.UnitSystem, "")} ft / {Item.Zbottom.Formater(EnumDataFormat.MeterLength).Get(_hasEnumSystem.UnitSystem, "")} ft";
		}
		TextVerticalAlignment textAlignment = TextVerticalAlignment.Middle;
		// isFirst and isLast refer to the cage element, not the bar group. A lone element centres
		// the label, the first puts it at the top, the last at the bottom, and middle elements
		// keep Middle.
		if (_isFirst && _isLast)
		{
			textAlignment = TextVerticalAlignment.Middle;
		}
		else if (_isLast)
		{
			textAlignment = TextVerticalAlignment.Bottom;
		}
		else if (_isFirst)
		{
			textAlignment = TextVerticalAlignment.Top;
		}

		DrawDistanceOnZ(_zTopCage - Item.Ztop.Meters, _zTopCage - Item.Zbottom.Meters, startX,
			barCount, false, 10, false, textAlignment);
	}
}
