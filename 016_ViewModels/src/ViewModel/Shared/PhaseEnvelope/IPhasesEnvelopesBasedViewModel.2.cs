/*
 * Contract for screens driven by phase envelopes. It exposes the envelope view model, the SLS/ULS
 * choice with its localized label, the graph/table display mode and a calculate command.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Shared;
using SydeNo.ModelUtils;
using ViewModels.Messages;
using ViewModels.ViewModel.Shared.PhaseEnvelope;

namespace ViewModels.ViewModel.Shared.PhaseEnvelope
{
    public interface IPhasesEnvelopesBasedViewModel : IContainsResultViewModel
    {
        IEnvelopesViewModel EnvelopesViewModel { get; }

        EnumSlsUls ShowElsElu { get; set; }
        string ElsEluLocalizedText { get; }
        EnumGraphTable ShowGraphTable { get; set; }
        /// <summary>
        /// Blocks the caller until results are rebuilt; the base class does this by waiting on
        /// ShowResults.
        /// </summary>
        void ReloadResultsSync();

        System.Windows.Input.ICommand CalculateCommand { get; }
        /// <summary>
        /// Consumers set this to true to make the next Update reload the envelope view model.
        /// </summary>
        bool ToReload { get; set; }
    }
}
