using System.Windows;
using ViewModels.Shared;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when a warning dialog window should be shown to display a warning message.
    /// </summary>
    /// <remarks>
    /// Sent by view models when warnings need to be communicated to the user.
    /// Handled by <c>MainWindow.xaml.cs</c> which shows a warning dialog with the specified message.
    /// </remarks>
    public class OnWarningDialogMessage
    {
        /// <summary>
        /// Gets the warning message to display in the dialog.
        /// </summary>
        public string Error { get; }

        /// <summary>
        /// Gets the optional parent window for modal dialog relationship.
        /// </summary>
        public Window? Parent { get; }
        /// <summary>
        /// Initializes a new instance of the OnWarningDialogMessage class.
        /// </summary>
        /// <param name="error">The warning message to display.</param>
        /// <param name="parent">Optional parent window for the warning dialog.</param>
        public OnWarningDialogMessage(string error, Window? parent = null)
        {
            // The warning text is stored in a property named Error, the same name used by the
            // error-dialog message.
            Error = error;
            Parent = parent;
        }

        /// <summary>
        /// Returns the warning message as a string representation.
        /// </summary>
        /// <returns>The warning message.</returns>
        public override string ToString()
        {
            // ToString returns the warning text unchanged.
            return Error;
        }
    }
}
