
namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when the user selects a different loading phase to display or modify.
    /// </summary>
    /// <remarks>
    /// Sent by UI components (ComboBox SelectionChanged event) when the user changes the selected phase.
    /// Handled by <c>BizeViewModel</c> and <c>PhaseCalculationViewModel</c> to refresh section visualizations and properties.
    /// </remarks>
    public class OnChangePhaseSelectionMessage
    {
        /// <summary>
        /// Initializes a new instance of the OnChangePhaseSelectionMessage class.
        /// </summary>
        public OnChangePhaseSelectionMessage() { }
    }
}
