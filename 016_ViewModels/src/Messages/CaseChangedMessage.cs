using CommunityToolkit.Mvvm.Messaging.Messages;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when a new case is created, loaded, or closed.
    /// </summary>
    public class CaseChangedMessage
    {
        /// <summary>
        /// Initializes a new instance of the CaseChangedMessage class.
        /// </summary>
        public CaseChangedMessage() { }
    }
}
