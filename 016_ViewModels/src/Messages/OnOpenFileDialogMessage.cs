using ViewModels.Shared;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when a view model requests the opening of an open or save file dialog (OpenFileDialog or SaveFileDialog).
    /// </summary>
    /// <remarks>
    /// Sent by view model objects requesting file dialog operations. Handled by <c>MainWindow.xaml.cs</c> which shows the appropriate dialog and invokes the callback with the dialog result.
    /// </remarks>
    public class OnOpenFileDialogMessage
    {
        /// <summary>
        /// Gets the view model requesting the file dialog operation.
        /// </summary>
        public IHandleOpenFileDialog ViewModel { get; }

        /// <summary>
        /// Gets the type of file dialog to open (Open or Save).
        /// </summary>
        public FileDialogType FileDialogType { get; }

        /// <summary>
        /// Gets the optional file filter string for the dialog.
        /// </summary>
        public string? Filter { get; }

        /// <summary>
        /// Initializes a new instance of the OnOpenFileDialogMessage class.
        /// </summary>
        /// <param name="viewModel">The view model requesting the dialog.</param>
        /// <param name="fileDialogType">The type of dialog to open (Open or Save).</param>
        /// <param name="filter">Optional file filter for the dialog.</param>
        public OnOpenFileDialogMessage(IHandleOpenFileDialog viewModel, FileDialogType fileDialogType, string filter = null!)
        {
            // The filter is declared nullable, but its default is written as null with the
            // forgiving operator. Receivers must therefore expect a null filter when none is
            // supplied.
            ViewModel = viewModel;
            FileDialogType = fileDialogType;
            Filter = filter;
        }
    }
}
