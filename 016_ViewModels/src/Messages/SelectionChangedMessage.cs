using CommunityToolkit.Mvvm.Messaging.Messages;
namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when an element of a collection is signaled to have changed.
    /// </summary>
    /// <remarks>
    /// Sent by collection item view models when value change. For example a <see cref="ViewModels.ObservableModels.Cage.PositionedBarTypeCollectionViewModel"/> sends an 
    /// enbvelope changed message when a bar type is changed.
    /// Handled by the coresponding parent object.
    /// </remarks> 
    public class SelectionChangedMessage { }
}
