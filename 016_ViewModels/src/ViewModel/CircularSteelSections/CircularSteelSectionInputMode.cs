namespace ViewModels.ViewModel.CircularSteelSections;

/// <summary>
///     Input mode for circular steel sections
/// </summary>
public enum CircularSteelSectionInputMode
{
	/// <summary>
	/// Source of the input: phase envelopes or the cage.
	/// </summary>
	PhasesEnvelopes,
	Cage
}
