namespace ViewModels.ViewModel.Cage;

/// <summary>
/// Cage result display type.
/// </summary>
public enum CageResultDisplayTypeEnum
{
    /// <summary>
    /// Steel section.
    /// </summary>
    SteelSection = 0,

    /// <summary>
    /// Elevation view.
    /// </summary>
    ElevationView = 1,
}
