namespace QuaviFen.Helpers;

public static class GeometryHelper
{
    /// <summary>
    /// Calcule l'abscisse sur un segment à partir de coordonnées X,Y
    /// </summary>
    /// <param name="x">Coordonnée X du point</param>
    /// <param name="y">Coordonnée Y du point</param>
    /// <param name="x1">X du premier point du segment</param>
    /// <param name="y1">Y du premier point du segment</param>
    /// <param name="x2">X du second point du segment</param>
    /// <param name="y2">Y du second point du segment</param>
    /// <returns>Abscisse du point sur le segment</returns>
    public static double GetAbscisseOnSegment(double x, double y, double x1, double y1, double x2, double y2)
    {
        // Vecteur du segment
        double dx = x2 - x1;
        double dy = y2 - y1;

        // Longueur du segment
        double longueurSegment = Math.Sqrt((dx * dx) + (dy * dy));

        // Éviter division par zéro si longueur nulle
        if (longueurSegment < 1e-10)
        {
            // A segment shorter than 1e-10 returns 0 whatever the point.
            return 0.0;
        }

        // Vecteur du début du segment au point
        double px = x - x1;
        double py = y - y1;

        // Produit scalaire
        double dotProduct = (px * dx) + (py * dy);

        // Abscisse du point (projection normalisée)
        double abscisse = (dotProduct / (longueurSegment * longueurSegment)) * longueurSegment;

        // This reduces to dot / length: the signed distance from (x1, y1) along the segment, not
        // clamped. It is negative before the start and exceeds the length past the end. Example:
        // segment (0,0)-(4,0) and point (5,3) give dot 20, length 4, result 5.
        return abscisse;
    }

    /// <summary>
    /// Calcule la distance perpendiculaire d'un point à un segment et l'abscisse correspondante.
    /// </summary>
    /// <param name="pointX">Coordonnée X du point</param>
    /// <param name="pointY">Coordonnée Y du point</param>
    /// <param name="segmentX1">X du premier point du segment</param>
    /// <param name="segmentY1">Y du premier point du segment</param>
    /// <param name="segmentX2">X du second point du segment</param>
    /// <param name="segmentY2">Y du second point du segment</param>
    /// <returns>Un tuple (distance, abscissePointProche, projectionSurSegment) où :
    /// - distance : la distance euclidienne minimale du point au segment
    /// - abscissePointProche : l'abscisse depuis P1
    /// - projectionSurSegment : vrai si la projection tombe sur le segment
    /// </returns>
    public static (double distance, double abscissePointProche, bool projectionSurSegment) CalculateDistanceAndAbscissaToWall(
        double pointX, double pointY,
        double segmentX1, double segmentY1,
        double segmentX2, double segmentY2)
    {
        // Vecteur du segment
        double dx = segmentX2 - segmentX1;
        double dy = segmentY2 - segmentY1;

        // Longueur carrée du segment
        double longueurSegmentCarree = (dx * dx) + (dy * dy);

        // Éviter division par zéro si segment dégénéré
        if (longueurSegmentCarree < 1e-20)
        {
            double ecartX = pointX - segmentX1;
            double ecartY = pointY - segmentY1;
            double distance = Math.Sqrt((ecartX * ecartX) + (ecartY * ecartY));
            // A degenerate segment (squared length under 1e-20, i.e. length under 1e-10) reports
            // the distance to its first node, abscissa 0 and projection true.
            return (distance, 0.0, true);
        }

        // Vecteur du début du segment au point
        double px = pointX - segmentX1;
        double py = pointY - segmentY1;

        // Projection du point sur la droite
        double produitScalaire = (px * dx) + (py * dy);

        // Vérifier si la projection tombe sur le segment
        if (produitScalaire <= 0)
        {
            // Le point est en deçà du début du segment
            return (Math.Sqrt((px * px) + (py * py)), 0.0, false);
        }

        // The dot product equals the squared length exactly at the second node, so this compares
        // against the squared length.
        if (produitScalaire >= longueurSegmentCarree)
        {
            // Le point est au-delà de la fin du segment
            double ecartX = pointX - segmentX2;
            double ecartY = pointY - segmentY2;
            double distance = Math.Sqrt((ecartX * ecartX) + (ecartY * ecartY));
            double abscisse = Math.Sqrt(longueurSegmentCarree);
            // Past the end, the abscissa is clamped to the segment length.
            return (distance, abscisse, false);
        }

        // Le point se projette sur le segment
        double tParametre = produitScalaire / longueurSegmentCarree;

        // Vecteur orthogonal du point à sa projection
        double pointProjeteX = px - (tParametre * dx);
        double pointProjeteY = py - (tParametre * dy);

        // Distance = norme du vecteur orthogonal
        double distancePresse = Math.Sqrt((pointProjeteX * pointProjeteX) + (pointProjeteY * pointProjeteY));

        // Position linéaire du point projeté sur le segment
        double longueurSegment = Math.Sqrt(longueurSegmentCarree);

        // Example: segment (0,0)-(4,0) and point (2,3) give dot 8, t = 0.5, distance 3 and
        // abscissa 8/4 = 2.
        double abscissePointLePlusProche = produitScalaire / longueurSegment;

        return (distancePresse, abscissePointLePlusProche, true);
    }
}
