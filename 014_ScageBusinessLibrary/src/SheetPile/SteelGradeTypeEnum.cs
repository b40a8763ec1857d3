namespace ScageBusinessLibrary.SheetPile;
/// <summary>
/// Stored as the ordinal, so keep the order and add new members only at the end.
/// </summary>
public enum SteelGradeTypeEnum
{
    // => The order is important to make the tool compatible with the
    // existing previous versions

    /// <summary>
    /// Order = '0
    /// </summary>
    Other,
    /// <summary>
    /// Order = '1
    /// </summary>
    AMLocor,
    /// <summary>
    /// Order = '2
    /// </summary>
    European,
    /// <summary>
    /// Order = '3
    /// </summary>
    ASTM
}
