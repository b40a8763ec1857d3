using ViewModels.ViewModel.Shared.PhaseEnvelope;

namespace ViewModels.ViewModel.SlsChecks;

/// <summary>
/// Envelope selection of the SLS checks page.
/// </summary>
public interface ISlsEnvelopesSelectionHandlerViewModel : IEnvelopeSelectionHandlerViewModel
{
}
