/*
 * Specialises the group generator for a rectangular cage transversal zone. Every bar position is
 * drawn light gray, and the group spans from the zone's top level down to that level minus the
 * zone height.
 */
using System.Windows.Media;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Shared;
using SydeNo.InteractiveDrawing.Utils;
using UnitsNet;

namespace Providers.DrawingService;

internal class TransversalZoneGroupGenerator : GroupGenerator
{
	private readonly IRectangularTransversalZone _zone;

	internal TransversalZoneGroupGenerator(IBarGroupPosition position, IRectangularCage cage, IRectangularTransversalZone zone, EnumSide side, int bedNumber, IScalingParameters scale, int groupNumber) :
		base(position, cage, side, bedNumber, scale, groupNumber)
	{
		_zone = zone;
	}

	protected override SolidColorBrush GetPositionColor(IRectangularLongitudinalBar bar)
	{
		return Brushes.LightGray;
	}

	protected override Length GetUpperLevel()
	{
		return _zone.Ztop;
	}

	protected override Length GetLowerLevel()
	{
		return _zone.Ztop - _zone.GetHeight();
	}
}
