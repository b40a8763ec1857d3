namespace ViewModels.Shared;

/// <summary>
/// File dialog type.
/// </summary>
public enum FileDialogType
{
    /// <summary>
    /// Open.
    /// </summary>
    Open = 0,

    /// <summary>
    /// Save.
    /// </summary>
    Save = 1,
}
