using CommunityToolkit.Mvvm.Messaging.Messages;
using UnitsNet;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message notifying a request to change xi depending on a mouse click, at an elevation level <see cref="Level"/>
    /// </summary>
    public class GraphicalClickMessage
    {
        /// <summary>
        /// Clicked mouse level.
        /// </summary>
        public Length Level { get; }

        /// <summary>
        /// Initialize a message creation defining the clicked level
        /// </summary>
        public GraphicalClickMessage(Length level) => Level = level;



    }
}
