using System.Windows;
using ViewModels.Shared;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when an error dialog window should be shown to display a validation or operation error.
    /// </summary>
    /// <remarks>
    /// Sent by view models when errors need to be communicated to the user.
    /// Handled by <c>MainWindow.xaml.cs</c> which shows an error dialog with the specified error message.
    /// </remarks>
    public class OnErrorDialogMessage
    {
        /// <summary>
        /// Gets the error message to display in the dialog.
        /// </summary>
        public string Error { get; }

        /// <summary>
        /// Gets the optional parent window for modal dialog relationship.
        /// </summary>
        public Window? Parent { get; }
        /// <summary>
        /// Initializes a new instance of the OnErrorDialogMessage class.
        /// </summary>
        /// <param name="error">The error message to display.</param>
        /// <param name="parent">Optional parent window for the error dialog.</param>
        public OnErrorDialogMessage(string error, Window? parent = null)
        {
            // The text is stored as given. No null or empty check is made here.
            Error = error;
            Parent = parent;
        }

        /// <summary>
        /// Returns the error message as a string representation.
        /// </summary>
        /// <returns>The error message.</returns>
        public override string ToString()
        {
            // ToString returns the error text, so logging the message prints the error directly.
            return Error;
        }
    }
}
