using System.Windows;
using ViewModels.Shared;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when a confirmation dialog window should be shown to request user confirmation.
    /// </summary>
    /// <remarks>
    /// Sent by view models when confirmation is needed (e.g., closing an unsaved document).
    /// Handled by <c>MainWindow.xaml.cs</c> which shows a confirmation dialog and invokes the callback.
    /// </remarks>
    public class OnConfirmationDialogMessage
    {
        /// <summary>
        /// Gets the <see cref="IHandleValidationDialog"/> that requires user confirmation.
        /// </summary>
        public IHandleValidationDialog ViewModel { get; }

        /// <summary>
        /// Gets the message to display in the confirmation dialog.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Gets the optional parent window for modal dialog relationship.
        /// </summary>
        public Window? Parent { get; }
        /// <summary>
        /// Initializes a new instance of the OnConfirmationDialogMessage class.
        /// </summary>
        /// <param name="viewModel">The view model requesting confirmation.</param>
        /// <param name="message">The confirmation message to display.</param>
        /// <param name="parent">Optional parent window for the confirmation dialog.</param>
        public OnConfirmationDialogMessage(IHandleValidationDialog viewModel, string message, Window? parent = null)
        {
            // The message only carries the view model and the text. Which method runs on
            // confirmation is decided by the receiver.
            ViewModel = viewModel;
            // A null parent means the dialog has no owner window.
            Parent = parent;
            Message = message;
        }
    }
}
