namespace ScageBusinessLibrary.Results.Checks.Shared
{
    /// <summary>
    /// Whether a section checked at SLS is cracked.
    /// </summary>
    public enum EnumCrackSectionStatus
    {
        Uncracked,
        Cracked
    }
}
