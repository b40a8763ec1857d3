using ViewModels.ViewModel.Shared.PhaseEnvelope;

namespace ViewModels.ViewModel.UlsChecks
{
    /// <summary>
    /// Envelope selection of the ULS checks page.
    /// </summary>
    public interface IUlsEnvelopesSelectionHandlerViewModel : IEnvelopeSelectionHandlerViewModel
    {
    }
}
