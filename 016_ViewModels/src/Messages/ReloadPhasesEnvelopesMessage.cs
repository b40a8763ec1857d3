using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace ViewModels.Messages
{
    /// <summary>
    ///Message sent when a phase envelope recomputation request is performed specificaly when dimensions of the section has changed
    /// </summary>
    /// <remarks>
    ///Sent by <see cref="ViewModels.ViewModel.ILayoutHostViewModel"/> and <see cref="ViewModels.ViewModel.Tabs.IBizeTabViewModel"/> on layout changed regarding the dimensions 
    /// (i.e. trimming an elemnet of the cage or increase/decreasing the thickness) instance of  
    /// </remarks>
    public class ReloadPhasesEnvelopesMessage
    {
        /// <summary>
        /// Initializes a new instance of the ReloadPhasesEnvelopesMessage class.
        /// </summary>
        public ReloadPhasesEnvelopesMessage() { }
    }
}
