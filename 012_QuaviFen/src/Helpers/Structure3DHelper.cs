using QuaviFen.Actions;
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;
namespace QuaviFen.Helpers;

public static class Structure3DHelper
{
    /// <summary>
    /// Détermine si un polygone est orienté dans le sens horaire en utilisant l'algorithme du shoelace.
    /// </summary>
    /// <param name="points">Liste des points formant le polygone (au moins 3 points)</param>
    /// <returns>True si le polygone est orienté dans le sens horaire, False si anti-horaire</returns>
    public static bool IsClockwise(List<NodeStructure> points)
    {
        if (points.Count < 3)
        {
            throw new ArgumentException("Un polygone doit avoir au moins 3 sommets.");
        }

        double sum = 0;

        for (int i = 0; i < points.Count; i++)
        {
            int currentIndex = i;
            // The modulo closes the polygon by pairing the last vertex with the first.
            int nextIndex = (i + 1) % points.Count;

            // Extraire les coordonnées X et Y des points actuel et suivant
            double x1 = points[currentIndex].X.Value;
            double y1 = points[currentIndex].Y.Value;

            double x2 = points[nextIndex].X.Value;
            double y2 = points[nextIndex].Y.Value;

            // Example: (0,0), (0,1), (1,1), (1,0) gives terms 0, 2, 0, 0, so the sum is 2 and the
            // result is true. A zero sum, from collinear or degenerate points, returns false.
            sum += (x2 - x1) * (y2 + y1);
        }

        return sum > 0;
    }

    internal static (Data, Data) ConvertLocalToGlobalCoordinates(Structure3D structure, int numeroEcran, Data abscissePoint)
    {
        Data x = DataHelper.GetInitializedData(new Data(), "X", EnumDataType.DistanceCote);
        Data y = DataHelper.GetInitializedData(new Data(), "Y", EnumDataType.DistanceCote);

        if (structure.FormeFouille == EnumFormeFouille.Rectangulaire)
        {
            // Pour les rectangles, convertir selon le numéro de mur
            switch (numeroEcran)
            {
                case 1: // Mur sud (y = 0)
                    x.Value = abscissePoint.Value;
                    y.Value = 0;
                    break;
                case 2: // Mur est (x = max)
                    x.Value = structure.RectangularStructure.XLength.Value;
                    y.Value = abscissePoint.Value;
                    break;
                case 3: // Mur nord (y = max)
                    // On walls 3 and 4 the abscissa is measured from the x = 0 or y = 0 axis, in
                    // the same direction as walls 1 and 2, not along the perimeter.
                    x.Value = abscissePoint.Value;
                    y.Value = structure.RectangularStructure.YLength.Value;
                    break;
                case 4: // Mur ouest (x = 0)
                    x.Value = 0;
                    y.Value = abscissePoint.Value;
                    break;
            }

            // For a rectangle, a wall number outside 1 to 4 returns x and y exactly as
            // GetInitializedData set them.
            return (x, y);
        }

        // Pour les formes irrégulières, utiliser les points de passage
        List<WallStructure> walls = structure.GetWalls();
        WallStructure wall = walls.FirstOrDefault(w => w.Number == numeroEcran);
        if (wall == null)
        {
            // An unknown wall number falls back to the first wall returned by GetWalls.
            wall = walls[0];
        }

        // Calculer la position interpolée sur le segment
        double x1 = wall.Node1.X.Value;
        double y1 = wall.Node1.Y.Value;
        double x2 = wall.Node2.X.Value;
        double y2 = wall.Node2.Y.Value;

        double segmentLength = Math.Sqrt(((x2 - x1) * (x2 - x1)) + ((y2 - y1) * (y2 - y1)));

        if (segmentLength > 1e-10)
        {
            // Vecteur unitaire du premier au second point
            double unitX = (x2 - x1) / segmentLength;
            double unitY = (y2 - y1) / segmentLength;

            // Position sur le segment
            double position = Math.Max(0, Math.Min(abscissePoint.Value, segmentLength));
            x.Value = x1 + (position * unitX);
            y.Value = y1 + (position * unitY);
        }
        else
        {
            // A wall shorter than 1e-10 puts every abscissa on its first node.
            x.Value = x1;
            y.Value = y1;
        }

        return (x, y);
    }

    /// <summary>
    /// Point d'entrée principal pour identifier le numéro du mur le plus proche et son abscisse
    /// </summary>
    /// <param name="structure">Structure 3D contenant les murs</param>
    /// <param name="x">Coordonnée X du point à analyser</param>
    /// <param name="y">Coordonnée Y du point à analyser</param>
    /// <param name="precision">Précision pour les comparaisons de coordonnées</param>
    /// <returns>Tuple contenant le numéro du mur le plus proche et l'abscisse correspondante</returns>
    public static (int wallNumber, double abscisse) FindNearestWallAndAbscisse(Structure3D structure, double x, double y, double precision)
    {
        // Cas spécial pour rectangles - utilisation directe de la logique existante
        if (structure.FormeFouille == EnumFormeFouille.Rectangulaire)
        {
            // Rectangle edges are matched by exact equality and ignore precision. A point on none
            // of the four edges falls through to the generic search below.
            if (y == 0 && x >= 0 && x <= structure.RectangularStructure.XLength.Value)
            {
                return (1, x);
            }

            if (x == structure.RectangularStructure.XLength.Value && y >= 0 && y <= structure.RectangularStructure.YLength.Value)
            {
                return (2, y);
            }

            if (y == structure.RectangularStructure.YLength.Value && x >= 0 && x <= structure.RectangularStructure.XLength.Value)
            {
                return (3, x);
            }

            if (x == 0 && y >= 0 && y <= structure.RectangularStructure.YLength.Value)
            {
                return (4, y);
            }
        }

        // Pour les formes irrégulières, recherche du mur le plus proche
        int numeroMur = -1;
        double abscisse = 0;

        List<WallStructure> walls = structure.GetWalls();
        if (walls.Count == 0)
        {
            // A wall number of -1 means no wall was found, and the abscissa is then 0.
            return (numeroMur, abscisse);
        }

        // Recherche du mur le plus proche
        int bestWallNumber = 1;
        double minDistance = double.MaxValue;

        foreach (WallStructure wall in walls)
        {
            // Calcul de la distance et de l'abscisse pour ce mur
            (double distance, double abscissePoint, bool projectionSurSegment) = GeometryHelper.CalculateDistanceAndAbscissaToWall(
                x, y,
                wall.Node1.X.Value, wall.Node1.Y.Value,
                wall.Node2.X.Value, wall.Node2.Y.Value);

            // Comparaison avec la meilleure distance trouvée jusqu'à présent
            if (distance < precision && distance < minDistance)
            {
                // Strict comparisons keep the first of several equally distant walls, in GetWalls
                // order, and the abscissa stays tied to that wall.
                minDistance = distance;
                bestWallNumber = wall.Number;

                // Garantie que l'abscisse est toujours positive ou nulle pour éviter les erreurs
                abscisse = Math.Max(0, abscissePoint);
            }
        }

        // Attribution du résultat final uniquement si la distance est acceptable
        if (minDistance < precision)
        {
            numeroMur = bestWallNumber;
        }

        return (numeroMur, abscisse);
    }
}
