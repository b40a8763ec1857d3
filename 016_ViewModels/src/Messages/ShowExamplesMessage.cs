using CommunityToolkit.Mvvm.Messaging.Messages;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when the user requests to display example cases.
    /// </summary>
    /// <remarks>
    /// Sent by View layer (<c>ProjectExplorerView</c> button) when users click the show examples button. 
    /// Handled by the ViewModel layer (<c>MainWindowViewModel</c>) to update the recent projects list with examples.
    /// </remarks>
    public class ShowExamplesMessage
    {
        /// <summary>
        /// Initializes a new instance of the ShowExamplesMessage class.
        /// </summary>
        public ShowExamplesMessage() { }
    }
}
