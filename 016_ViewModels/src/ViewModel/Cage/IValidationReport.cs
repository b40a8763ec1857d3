namespace ViewModels.ViewModel.Cage;

using System.Windows.Media;

/// <summary>
/// Interface du validation report.
/// </summary>
public interface IValidationReport
{
    /// <summary>
    /// Have to display impasse error.
    /// </summary>
    public string Errors { get; }

    /// <summary>
    /// Error color.
    /// </summary>
    public Brush ErrorColor { get; }

    /// <summary>
    /// If the cage is valid.
    /// </summary>
    public bool IsValid { get; }
}
