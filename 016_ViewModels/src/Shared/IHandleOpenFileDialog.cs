namespace ViewModels.Shared;

/// <summary>
/// Interface du handle open file manager.
/// </summary>
public interface IHandleOpenFileDialog : IHandleValidationDialog
{
    /// <summary>
    /// Nom du fichier de référence.
    /// </summary>
    string DialogFileName
    {
        // Settable so the dialog can hand back the chosen file name.
        get; set;
    }
}
