/*
 * Declares the calculation details view model: phase-envelope based data plus a result holder, a
 * design view model and a results card, with an awaitable OnDataChanged hook beside a void
 * RefreshSync.
 */
using System.Threading.Tasks;
using ViewModels.ViewModel.PhasesEnvelopes;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;

namespace ViewModels.ViewModel.CalculationDetails
{
    public interface ICalculationDetailsViewModel : IPhasesEnvelopesBasedViewModel<PhasesEnvelopes.IEnvelopesViewModel>, IContainsResultViewModel
    {
        ICalculationDetailsDesignGraphCardViewModel CalculatorResultsCardViewModel { get; }
        ICalculationDetailsDesignViewModel Design { get; }
        Task OnDataChanged();
        void RefreshSync();
    }
}
