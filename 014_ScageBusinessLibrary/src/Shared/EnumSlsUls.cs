namespace ScageBusinessLibrary.Shared
{
    /// <summary>
    /// Limit state of a load combination: serviceability (SLS) or ultimate (ULS).
    /// </summary>
    public enum EnumSlsUls
    {
        Sls,
        Uls
    }
}
