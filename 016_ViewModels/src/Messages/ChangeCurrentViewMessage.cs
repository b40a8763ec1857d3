using CommunityToolkit.Mvvm.Messaging.Messages;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent to request navigation to a different view.
    /// </summary>
    /// <remarks>
    /// Sent by view models when the Model changes are vlaidated and they are. Handled by MainWindowViewModel to update the <c>CurrentViewMain</c> property and trigger view changes.
    /// </remarks>
    public class ChangeCurrentViewMessage
    {
        /// <summary>
        /// Gets the view to navigate to.
        /// </summary>
        public EnumView ViewModelToShow { get; }
        /// <summary>
        /// Initializes a new instance of the ChangeCurrentViewMessage class.
        /// </summary>
        /// <param name="viewModelToShow">The view to navigate to.</param>
        public ChangeCurrentViewMessage(EnumView viewModelToShow) { ViewModelToShow = viewModelToShow; }
    }
}
