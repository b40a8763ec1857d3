using CommunityToolkit.Mvvm.Messaging.Messages;
using System.IO;
using System.Runtime.CompilerServices;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when a given type of data changes.
    /// </summary>
    public class DataChangedMessage
    {
        /// <summary>
        /// Gets the fully qualified name of the method or property setter that triggered this message.
        /// </summary>
        public string CallerName { get; }
        /// <summary>
        /// Gets the specific type of data that changed.
        /// </summary>
        public DataChangedType DataChangedType { get; }
        /// <summary>
        /// Initializes a new instance of the DataChangedMessage class.
        /// </summary>
        /// <param name="dataChangedType">The type of data that changed.</param>
        /// <param name="memberName">The name of the method or property setter that triggered the message. Automatically populated by the compiler.</param>
        /// <param name="filePath">The file path of the source file that triggered the message. Automatically populated by the compiler.</param>
        /// <remarks>
        /// The CallerName is constructed by combining the file name (without extension) and the member name.
        /// </remarks>
        public DataChangedMessage(DataChangedType dataChangedType, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "")
        {
            // The change type is kept as given. CallerName is built only from the two
            // compiler-filled arguments.
            DataChangedType = dataChangedType;

            // Only the file name without its extension is kept. For example, a caller in
            // ".../ObservableCageProperties.cs" inside Thickness gives
            // "ObservableCageProperties.Thickness".
            string fileName = Path.GetFileNameWithoutExtension(filePath);
            // If filePath is left as the empty default, the file name part is empty and CallerName
            // starts with a dot.
            CallerName = $"{fileName}.{memberName}";
        }
    }
}
