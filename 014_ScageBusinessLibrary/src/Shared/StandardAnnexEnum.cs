namespace ScageBusinessLibrary.Shared
{
    /// <summary>
    /// National annex of the Eurocode used for the material values.
    /// </summary>
    public enum StandardAnnexEnum
    {
        Eurocode,
        Belgian
    }
}
