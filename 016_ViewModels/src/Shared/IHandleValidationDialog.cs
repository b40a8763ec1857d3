namespace ViewModels.Shared;

/// <summary>
/// Interface du handle close dialog.
/// </summary>
public interface IHandleValidationDialog
{
    /// <summary>
    /// Dialog result.
    /// </summary>
    public DialogResult DialogResult
    {
        // Read after closing to learn how the dialog ended.
        get;
        set;
    }
}
