/*
 * Declares the envelope editor on top of envelope selection. It adds commands to add and remove
 * lines, reload results and run AlCalculation, a settable offset length, and the validatable
 * phases-envelopes model.
 */
using CommunityToolkit.Mvvm.Input;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using ScageBusinessLibrary;
using UnitsNet;
using System.Windows.Input;

namespace ViewModels.ViewModel.PhasesEnvelopes
{
    public interface IEnvelopesViewModel: IEnvelopeSelectionHandlerViewModel
    {
        ICommand RemoveLineCommand { get; }
        ICommand AddLineCommand { get; }
        ICommand ReloadResultsCommand { get; }
        /// <summary>
        /// Typed as RelayCommand, unlike the other three commands, which are plain ICommand.
        /// </summary>
        RelayCommand AlCalculationCommand { get; }
        Length OffsetValue { get; set; }

        ObservableModels.IObservablePhasagePhasesEnvelopes ValidatableEnvelopesViewModelPhasesEnvelopes { get; }
    }
}
