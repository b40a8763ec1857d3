/*
 * Declares the phases list: commands to reload the phase list and the results, and a settable
 * observable collection of phase-source view models, with FirstPhaseSource exposed separately.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.PhasesEnvelopes
{
    public interface IPhasesViewModel: IDataViewModelBased
    {
        RelayCommand ReloadPhasesListCommand { get; }
        RelayCommand ReloadResultsCommand { get; }
        IPhaseSourceViewModel FirstPhaseSource { get; }
        /// <summary>
        /// Settable, so the whole collection instance can be replaced, not only its items changed.
        /// </summary>
        ObservableCollection<IPhaseSourceViewModel> PhaseSources { get; set; }
    }
}
