using System.Collections.Generic;
using QuaviFen.DonneesInitiales;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Action imprimable dans le récapitulatif du phasage
    /// </summary>
    public interface IPrintableAction
    {
        List<string> GetStringToPrint(bool forElu);
    }

    /// <summary>
    /// Action qui redéfinit des sols
    /// </summary>
    public interface ISoilAction
    {
        SoilDesignValues DesignValues { get; set; }
    }

    /// <summary>
    /// Action prise dans les combinaisons de charges
    /// </summary>
    public interface ICombinable
    {
        CasDeCharges.Famille Familly { get; set; }
    }

    /// <summary>
    /// Action 3D formée de plusieurs actions
    /// </summary>
    public interface IKReaActionMultiple
    {
        EnumActions TypeActions { get; }

        List<ActionDesactivable> GetActions();
    }

    /// <summary>
    /// Action 3D de type plaque
    /// </summary>
    public interface IPlateAction
    {
    }

    /// <summary>
    /// Action à double activation (activation et désactivation)
    /// </summary>
    public interface IDoubleActivation
    {
    }

    /// <summary>
    /// Action 3D définie par un point
    /// </summary>
    public interface ISingleCoordinateAction
    {
    }

    /// <summary>
    /// Action 3D définie par deux points
    /// </summary>
    public interface IDoubleCoordinateAction
    {
    }

    /// <summary>
    /// Action créée automatiquement
    /// </summary>
    public interface IAutomaticAction
    {
    }

    /// <summary>
    /// Tirant d'ancrage 3D
    /// </summary>
    public interface ITirantAncrage3D
    {
    }

    /// <summary>
    /// Action portant sur plusieurs écrans au choix
    /// </summary>
    public interface IChoiceMultipleScreen
    {
        /// <summary>
        /// Ecrans de la fouille 3D sur lesquels l'action s'applique
        /// </summary>
        List<int> NumerosEcrans { get; set; }
    }
}
