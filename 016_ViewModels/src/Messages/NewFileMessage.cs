using CommunityToolkit.Mvvm.Messaging.Messages;
using System.Runtime.CompilerServices;
namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when a new file is created, loaded, or closed.
    /// </summary>
    public class NewFileMessage{ }
}
