/*
 * Extends envelope selection with what an envelope editor exposes: a title, an error message, and
 * commands to add or remove a line and to reload results. It also carries three lengths and the
 * observable phase envelopes and steel sections the editor validates.
 */
using System.Resources;
using CommunityToolkit.Mvvm.Input;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using SydeNo.ModelUtils;
using UnitsNet;
using UnitsNet.Units;
using ViewModels.Messages;
using ViewModels.ObservableModels;
using ViewModels.Shared;

namespace ViewModels.ViewModel.Shared.PhaseEnvelope
{
    public interface IEnvelopesViewModel : IEnvelopeSelectionHandlerViewModel
    {

        string Title { get; set; }
        System.Windows.Input.ICommand RemoveLineCommand { get; }
        System.Windows.Input.ICommand AddLineCommand { get; }
        System.Windows.Input.ICommand ReloadResultsCommand { get; }

        /// <summary>
        /// These are UnitsNet Length values, so they carry their own unit and callers convert them
        /// instead of assuming meters.
        /// </summary>
        Length OffsetValue { get; set; }
        Length DbottomValue { get; set; }
        Length DtopValue { get; set; }
        bool ShowDesignData { get; }
        string ErrorMessage { get; set; }

        IObservablePhasagePhasesEnvelopes ValidatableEnvelopesViewModelPhasesEnvelopes { get; }
        IObservablePhasageSteelSections ValidatableEnvelopesViewModelSteelSections { get; }
    }
}
