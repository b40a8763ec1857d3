/*
 * Finds bars in one group that cut into each other. Each of the six slot pairs is tested only when
 * both slots hold a bar: the two vertical pairs, the two horizontal pairs and both diagonals. A
 * pair counts when its centre distance falls short of the radius sum by more than the tolerance. A
 * null dictionary yields an empty list.
 */
namespace ScageBusinessLibrary.RectangularCage;

public static class BarOverlapDetector
{
    // Couples concernés : barres d'une même colonne (Lower/Upper)
    // ou barres des deux colonnes du groupe.
    private static readonly (EnumInGroupPosition, EnumInGroupPosition)[] CouplesToCheck =
    {
        (EnumInGroupPosition.LowerLeft, EnumInGroupPosition.UpperLeft),
        (EnumInGroupPosition.LowerRight, EnumInGroupPosition.UpperRight),
        (EnumInGroupPosition.LowerLeft, EnumInGroupPosition.LowerRight),
        (EnumInGroupPosition.UpperLeft, EnumInGroupPosition.UpperRight),
        (EnumInGroupPosition.LowerLeft, EnumInGroupPosition.UpperRight),
        (EnumInGroupPosition.UpperLeft, EnumInGroupPosition.LowerRight),
    };

    public static IEnumerable<BarOverlap> Detect(IReadOnlyDictionary<EnumInGroupPosition, PositionedBar>? positionedBars, UnitsNet.Length tolerance)
    {
        List<BarOverlap> result = new();
        if (positionedBars is null)
        {
            return result;
        }

        foreach ((EnumInGroupPosition a, EnumInGroupPosition b) in CouplesToCheck)
        {
            if (!positionedBars.TryGetValue(a, out PositionedBar? first) ||
                !positionedBars.TryGetValue(b, out PositionedBar? second))
            {
                continue;
            }

            double dist = first.DistanceTo(second).Meters;
            double minDist = (first.Radius + second.Radius).Meters;
            // Example: radii 10 mm and 8 mm, distance 17.95 mm, tolerance 0.1 mm. Since 17.95 is
            // not below 17.9, nothing is reported.
            if (!(dist < minDist - tolerance.Meters))
            {
                continue;
            }

            result.Add(BuildOverlap(first, second, minDist - dist));
        }

        return result;
    }

    private static BarOverlap BuildOverlap(PositionedBar first, PositionedBar second, double penetrationMeters)
    {
        // Point de contact = centre de masse pondéré par les rayons.
        double r1 = first.Radius.Meters;
        double r2 = second.Radius.Meters;
        double sum = r1 + r2;
        // The point lies r1/(r1+r2) of the way from the first centre to the second. Example:
        // centres 17 mm apart, r1 10 mm and r2 8 mm give 9.4 mm from the first.
        double contactXMeters = (first.CenterX.Meters * r2 + second.CenterX.Meters * r1) / sum;
        double contactYMeters = (first.CenterY.Meters * r2 + second.CenterY.Meters * r1) / sum;

        return new BarOverlap(first, second,
            UnitsNet.Length.FromMeters(penetrationMeters),
            UnitsNet.Length.FromMeters(contactXMeters),
            UnitsNet.Length.FromMeters(contactYMeters));
    }
}
