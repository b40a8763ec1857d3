using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when <see cref="PhaseSourceViewModel"/> 's hyperstatic is changing. This way the environement of graph visualisation is reset to the maximums of all source sources. 
    /// </summary>
    public class SourcePhasageDataIsChangingMessage
    {

    }
}
