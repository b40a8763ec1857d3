namespace ScageBusinessLibrary.Results.Design.Shared
{
    /// <summary>
    /// Bending side(s) a design is calculated for.
    /// </summary>
    public enum EnumCalculationSide
    {
        Positive,
        Negative,
        Both,
        None
    }
}
