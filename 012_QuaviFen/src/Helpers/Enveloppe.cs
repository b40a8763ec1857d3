namespace QuaviFen.Helpers;

/// <summary>
/// Représente une enveloppe de phases.
/// </summary>
public class Enveloppe
{
    /// <summary>
    /// Phase de démarage de l'enveloppe.
    /// </summary>
    public Phase Start
    {
        // Start and End are only set by the two-argument constructor. After the parameterless one
        // both are null, and reading Name then throws NullReferenceException.
        get;
    }

    /// <summary>
    /// Phase de fin de l'enveloppe.
    /// </summary>
    public Phase End
    {
        get;
    }

    /// <summary>
    /// Nom de l'enveloppe.
    /// </summary>
    public string Name
    {
        get
        {
            // The name is recomputed on each read, for example "Phase A - Phase B".
            return Start.NomPhasePourOnglet + " - " + End.NomPhasePourOnglet;
        }
    }

    /// <summary>
    /// Constructeur.
    /// </summary>
    [Obsolete("Constructeur sans paramètre pour compatibilité avec Sérialisation XML", true)]
    public Enveloppe()
    {
    }

    /// <summary>
    /// Constructeur.
    /// </summary>
    /// <param name="start">Phase de démarage de l'enveloppe.</param>
    /// <param name="end">Phase de fin de l'enveloppe.</param>
    public Enveloppe(Phase start, Phase end)
    {
        Start = start;
        End = end;
    }
}
