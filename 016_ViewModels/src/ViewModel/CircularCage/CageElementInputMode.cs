namespace ViewModels.ViewModel.CircularCage;

/// <summary>
///     Input mode for cage element editor
/// </summary>
public enum CageElementInputMode
{
	/// <summary>
	/// Chooses whether the editor works on longitudinal bars or on transversal zones.
	/// </summary>
	Longitudinal,
	Transversal
}
