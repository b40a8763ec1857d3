namespace QuaviFen.Printing
{
    /// <summary>
    /// Rubrique d'impression d'une ligne d'assistant
    /// </summary>
    public enum LineToPrintType
    {
        Sols,
        Ecran,
        Ancrages
    }
}

namespace QuaviFen.Printing.LineToPrintWizards
{
    /// <summary>
    /// Ligne d'impression d'un assistant : libellé de l'entité, nom de l'assistant et valeurs
    /// </summary>
    public class LineToPrintWizard
    {
        public string Action { get; set; }

        public QuaviFen.ConvertibleData.Data Valeur { get; set; }
    }

    /// <summary>
    /// Ligne d'impression d'un assistant d'écran
    /// </summary>
    public class LineToPrintWizardEcran : LineToPrintWizard
    {
    }

    /// <summary>
    /// Ligne d'impression d'un assistant d'ancrage
    /// </summary>
    public class LineToPrintWizardAncrage : LineToPrintWizard
    {
    }

    /// <summary>
    /// Ligne d'impression d'un assistant de sol
    /// </summary>
    public class LineToPrintWizardSols : LineToPrintWizard
    {
        public string NomCouche { get; set; }

        public string Coefficient { get; set; }

        public QuaviFen.ConvertibleData.Data Phi { get; set; }

        public QuaviFen.ConvertibleData.Data DeltaSurPhi { get; set; }
    }

    /// <summary>
    /// Ligne d'impression de l'assistant de Coulomb
    /// </summary>
    public class LineToPrintWizardCoulomb : LineToPrintWizardSols
    {
        public QuaviFen.ConvertibleData.Data Beta { get; set; }

        public QuaviFen.ConvertibleData.Data Lambda { get; set; }
    }

    /// <summary>
    /// Ligne d'impression de l'assistant kac / kpc
    /// </summary>
    public class LineToPrintWizardKacKpc : LineToPrintWizardSols
    {
    }
}
