namespace QuaviFen.Localization
{
    /// <summary>
    /// Groupe de chaînes localisées
    /// </summary>
    public enum LocalizedGroup
    {
        None,
        Controls,
        Enumerations,
        Erreurs,
        Messages,
        PrintResults
    }

    /// <summary>
    /// Traduction d'un code dans un groupe
    /// </summary>
    public interface ILocalizer
    {
        string this[string code, LocalizedGroup group = LocalizedGroup.None] { get; }
    }
}
