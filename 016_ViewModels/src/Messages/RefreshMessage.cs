namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when the window that host a layout uc should refresh the vizualisation (calculator result computed or section parameter changed).
    /// </summary>
    /// <remarks>
    /// Sent by <see cref="ViewModels.ViewModel.Tabs.IBizeTabViewModel"/> when an operation has completed (including errors) and the main window should update the results visualization or when a section parameter is changed and the userControl's envelope needs to be updated.
    /// Handled by the coresponding window view.
    /// </remarks>

    public class RefreshMessage
    {
        /// <summary>
        /// Initializes a new instance of the RefreshMessage class.
        /// </summary>
        public RefreshMessage() { }
    }
}
