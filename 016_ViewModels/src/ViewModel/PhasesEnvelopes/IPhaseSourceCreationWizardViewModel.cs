/*
 * Declares a phase-source creation wizard tied to a window; its Model is settable, so the phase
 * source can be supplied or replaced.
 */
using ScageBusinessLibrary.Phasage;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared;
using ScageBusinessLibrary;

namespace ViewModels.ViewModel.PhasesEnvelopes
{
    public interface IPhaseSourceCreationWizardViewModel: IDataViewModelBased, IHandleWindow
    {
        IPhaseSource Model { get; set; }
    }
}
