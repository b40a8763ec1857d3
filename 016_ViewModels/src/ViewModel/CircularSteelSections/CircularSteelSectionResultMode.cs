namespace ViewModels.ViewModel.CircularSteelSections;

/// <summary>
///     Result display mode for circular steel sections
/// </summary>
public enum CircularSteelSectionResultMode
{
	/// <summary>
	/// Result views offered for circular steel sections.
	/// </summary>
	RetainedSteelSection,
	InteractionDiagram,
	Verifications
}
