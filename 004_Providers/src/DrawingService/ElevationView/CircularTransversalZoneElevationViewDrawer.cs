/*
 * Draws a transversal zone of a circular cage in the elevation view as one short horizontal line
 * per transversal level. When there are at least two levels, it adds a dimension labelled with the
 * level count and spacing. The x range depends on the element's column parity, and each line's y
 * is the cage top minus the level.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Providers.DataFormater;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.SharedCage;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.InteractiveDrawing.ViewModel;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using UnitsNet;

namespace Providers.DrawingService.ElevationView;

public class CircularTransversalZoneElevationViewDrawer : DrawingObject<ICircularTransversalZone>
{
	private readonly bool _isPair;
	private readonly double _zTopCage;
	private readonly IHasEnumSystem _hasEnumSystem;

	private bool IsSelected => ReferenceEquals(Item, Item.ParentCircularCageElement.CurrentTransversalZoneSelected) &&
	                           ReferenceEquals(Item.ParentCageElement, Item.ParentCircularCage.CurrentElementSelected);

	private Brush Color => IsSelected ? ConstantsDrawing.SelectedColor : Brushes.Gray;

	public CircularTransversalZoneElevationViewDrawer(ICircularTransversalZone item, IScalingParameters scale, IHasEnumSystem hasEnumSystem,double zTopCage,bool isPair) : base(item,scale)
	{
		_zTopCage = zTopCage;
		_isPair = isPair;
		_hasEnumSystem = hasEnumSystem;
		_toolTip = new DrawingToolTip(LocalizationProvider.Get("TransversalZones"));
	}

	protected override void Draw()
	{
		// With CanvasWidth 600 and Scale 1, a pair element gives 100 + 200 = 300, then endX = 300
		// - 75 = 225 and startX = 300 - 25 = 275. An odd element gives a line from 575 to 525.
		double startX = _scale.CanvasWidth / _scale.Scale / 6;
		if (_isPair)
		{
			startX += _scale.CanvasWidth / _scale.Scale / 6 * 2;
		}
		else
		{
			startX += _scale.CanvasWidth / _scale.Scale / 6 * 5;
		}

		double endX = startX - _scale.CanvasWidth / _scale.Scale / 6 * 0.75;
		startX -= _scale.CanvasWidth / _scale.Scale / 6 * 0.25;

		List<Length> levels = Item.GetTransversalLevels();
		if (levels.Count == 0)
		{
			return;
		}
		
		for (int i = 0; i < levels.Count; i++)
		{
			Length level = levels[i];
			// An unselected zone draws its first level, and its last level when there are several,
			// in black to mark the zone ends, with inner levels in gray. A selected zone uses the
			// selection colour for every line.
			Brush color = !IsSelected && (i == 0 || levels.Count != 1 && i == levels.Count - 1) ? Brushes.Black : Color;
			ReactivePath reactivePath = new ReactivePath()
			{
				Geometry = new LineGeometry(new Point(startX, _zTopCage - level.Meters), new Point(endX,_zTopCage - level.Meters)),
				Thickness = 0.002 * _scale.CanvasWidth / _scale.Scale,
				Color = color,
				ColorOnSelection = Brushes.Orange
			};
			_shapes.Add(reactivePath);
		}

		if (levels.Count > 1)
		{
			string distance;
			if (_hasEnumSystem.UnitSystem == EnumUnitSystem.Metric)
			{
				// Spacing is printed as a raw number, not through the formatter the bar labels
				// use.
				distance = $"{levels.Count} x {Item.Spacing.Meters} m";
			}
			else
			{
				distance = $"{levels.Count} x {Item.Spacing.Feet} ft";
			}
			DrawDistanceOnZ(_zTopCage - levels[0].Meters, _zTopCage - levels[^1].Meters, endX,
				distance, false, 10, false, TextVerticalAlignment.Middle);
		}
	}
}
