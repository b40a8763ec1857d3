using CommunityToolkit.Mvvm.Messaging.Messages;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when a layout is signaled to have changed.
    /// </summary>
    /// <remarks>
    /// Sent by layout data model owner (view model), for example a <see cref="ViewModels.ObservableModels.Cage.RectangularCageViewModel"/> sends an 
    /// layout changed message when an element data change. 
    /// Handled by the coresponding parent data model owner (i.e. view model).
    /// </remarks> 
    public class LayoutChangedMessage { }
}
