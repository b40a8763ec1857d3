using CommunityToolkit.Mvvm.Messaging.Messages;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when <see cref="PhaseSourceViewModel"/> 's data changed (HyperStatic EG, UltimateCheck sollicitations or convention options.
    /// </summary>
    public class PhaseSourceChangedMessage
    {

    }
}
