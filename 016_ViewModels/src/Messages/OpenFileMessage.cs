using CommunityToolkit.Mvvm.Messaging.Messages;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when an existing file should be opened and loaded.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Sent by recent files viewmodel, command line args or other mechanism requesting to open a file.
    /// Handled by a dedicated recent files library to manage openning files.
    /// </para>
    /// <para>
    /// MainWindowViewModel receives this message and loads the file using ProjectDataSource.
    /// </para>
    /// </remarks>
    public class OpenFileMessage
    {
        /// <summary>
        /// Gets the path to the file to open.
        /// </summary>
        public string FilePath { get; }
        /// <summary>
        /// Initializes a new instance of the OpenFileMessage class.
        /// </summary>
        /// <param name="filePath">The path to the file to open.</param>
        public OpenFileMessage(string filePath) { FilePath = filePath; }
    }
}
