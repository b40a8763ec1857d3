using CommunityToolkit.Mvvm.Messaging.Messages;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when a source phase data changed.
    /// </summary>
    /// <remarks>
    /// Sent by <see cref="IPhaseSourceViewModel"/> when users modify design source defining the schemes of the statics of the beams. Allowing to keep 
    /// references of the sources in <see cref="IOutdatedResult"/> and <see cref="IPhase"/>.
    /// Handled by <see cref="BizeViewModel"/> to refresh section visualizations and charts.
    /// </remarks>
    public class SourcePhasageDataChangedMessage
    {
        /// <summary>
        /// Initializes a new instance of the SourcePhasageDataChangedMessage class.
        /// </summary>
        public SourcePhasageDataChangedMessage() { }
    }
}
