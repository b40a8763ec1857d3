/*
 * Holds a longitudinal bar together with its slot in a group, its centre coordinates and its
 * radius, all fixed at construction. DistanceTo gives the straight centre-to-centre distance
 * between two such bars.
 */
using System;
using UnitsNet;
using ScageBusinessLibrary.Shared;

namespace ScageBusinessLibrary.RectangularCage;

public class PositionedBar
{
    public PositionedBar(EnumInGroupPosition position, IRectangularLongitudinalBar bar, Length centerX, Length centerY, Length radius)
    {
        Position = position;
        Bar = bar;
        CenterX = centerX;
        CenterY = centerY;
        Radius = radius;
    }

    public EnumInGroupPosition Position { get; }
    public IRectangularLongitudinalBar Bar { get; }
    public Length CenterX { get; }
    public Length CenterY { get; }
    public Length Radius { get; }

    public Length DistanceTo(PositionedBar other)
    {
        // The distance is worked out in metres; e.g. centres (0, 0) and (0.03, 0.04) give 0.05 m.
        // Radius plays no part in it.
        var dx = CenterX.Meters - other.CenterX.Meters;
        var dy = CenterY.Meters - other.CenterY.Meters;
        return Length.FromMeters(Math.Sqrt(dx * dx + dy * dy));
    }
}
