namespace QuaviFen
{
    /// <summary>
    /// Forme de la fouille 3D
    /// </summary>
    public enum EnumFormeFouille
    {
        Rectangulaire,
        FormeQuelconque
    }

    /// <summary>
    /// Liaison entre les écrans d'une fouille 3D
    /// </summary>
    public enum EnumLiaisonEcran
    {
        EncastrementParfait,
        Articulation
    }

    /// <summary>
    /// Objet écran (libellés)
    /// </summary>
    public enum EnumScreenAction
    {
        Screen
    }
}

namespace QuaviFen.Actions.Enums
{
    /// <summary>
    /// Couple d'écrans reliés par une action 3D
    /// </summary>
    public enum EnumCoupleEcran
    {
        Ecran1Ecran3,
        Ecran2Ecran4
    }
}
