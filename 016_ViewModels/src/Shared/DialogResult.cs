namespace ViewModels.Shared;

/// <summary>
/// Dialog result.
/// </summary>
public enum DialogResult
{
    /// <summary>
    /// Undefined.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// Yes.
    /// </summary>
    Yes = 1,

    /// <summary>
    /// No.
    /// </summary>
    No = 2,

    /// <summary>
    /// Cancel.
    /// </summary>
    Cancel = 3,
}
