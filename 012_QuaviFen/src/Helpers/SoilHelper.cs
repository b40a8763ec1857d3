using QuaviFen.Actions;
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;

namespace QuaviFen.Helpers;

public static class SoilHelper
{
    /// <summary>
    /// Vérifie si le point 1 est en dessous du point 2 selon le sens de définition du projet.
    /// </summary>
    /// <param name="point1"></param>
    /// <param name="point2"></param>
    /// <param name="sensDefinitionProjet"></param>
    /// <returns></returns>
    public static bool Point1EstEnDessousDePoint2(Data point1, Data point2, EnumTypeProjetCotesProfondeurs sensDefinitionProjet)
    {
        if (sensDefinitionProjet == EnumTypeProjetCotesProfondeurs.Profondeurs)
        {
            // In depth mode values grow downward, so the larger value is the lower point. In level
            // mode the larger value is the higher point.
            return point1.Value > point2.Value;
        }

        return point1.Value < point2.Value;
    }

    /// <summary>
    /// Vérifie si le point 1 est au dessus du point 2 selon le sens de définition du projet.
    /// </summary>
    /// <param name="point1"></param>
    /// <param name="point2"></param>
    /// <param name="sensDefinitionProjet"></param>
    /// <returns></returns>
    public static bool Point1EstAuDessusDePoint2(Data point1, Data point2, EnumTypeProjetCotesProfondeurs sensDefinitionProjet)
    {
        if (sensDefinitionProjet == EnumTypeProjetCotesProfondeurs.Profondeurs)
        {
            return point1.Value < point2.Value;
        }

        return point1.Value > point2.Value;
    }

    /// <summary>
    /// Vérifie si le point 1 est en dessous ou au meme niveau que le point 2 selon le sens de définition du projet.
    /// </summary>
    /// <param name="point1"></param>
    /// <param name="point2"></param>
    /// <param name="sensDefinitionProjet"></param>
    /// <returns></returns>
    public static bool Point1EstEnDessousOuMemeNiveauQuePoint2(Data point1, Data point2, EnumTypeProjetCotesProfondeurs sensDefinitionProjet)
    {
        // Calcul de la différence entre les deux points
        double difference = point1.Value - point2.Value;

        // Utilisation d'un epsilon pour comparer des valeurs proches ( non identiques )
        double epsilon = 1e-6;

        // Values within 1e-6 count as the same level before the strict test. For example,
        // 10.0000004 and 10.0 return true in both directions.
        if (Math.Abs(difference) < epsilon)
        {
            return true;
        }

        return Point1EstEnDessousDePoint2(point1, point2, sensDefinitionProjet);
    }

    /// <summary>
    /// Vérifie si le point 1 est au dessus ou au meme niveau que le point 2 selon le sens de définition du projet.
    /// </summary>
    /// <param name="point1"></param>
    /// <param name="point2"></param>
    /// <param name="sensDefinitionProjet"></param>
    /// <returns></returns>
    public static bool Point1EstAuDessusOuMemeNiveauQuePoint2(Data point1, Data point2, EnumTypeProjetCotesProfondeurs sensDefinitionProjet)
    {
        // Calcul de la différence entre les deux points
        double difference = point1.Value - point2.Value;

        // Utilisation d'un epsilon pour comparer des valeurs proches ( non identiques )
        double epsilon = 1e-6;

        // The same 1e-6 tolerance applies, so equal levels return true whichever point is first.
        if (Math.Abs(difference) < epsilon)
        {
            return true;
        }

        return Point1EstAuDessusDePoint2(point1, point2, sensDefinitionProjet);
    }

    public static int GetIndexZone(EnumCoteParoi coteParoi, int numeroEcran, int wallCount)
    {
        // Wall 0 has no zone and yields -1.
        if (numeroEcran == 0)
        {
            return -1;
        }

        if (coteParoi == EnumCoteParoi.Gauche)
        {
            // Left-side zones run from 1 to wallCount, and any other side follows them. With 4
            // walls, the other side of wall 2 is zone 6.
            return numeroEcran;
        }

        return wallCount + numeroEcran;
    }
}
