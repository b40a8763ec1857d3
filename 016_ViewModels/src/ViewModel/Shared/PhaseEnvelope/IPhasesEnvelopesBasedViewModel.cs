/*
 * Defines a graph-or-table display choice and the base contract for tabs driven by phases and
 * envelopes. The contract is generic over the envelope selection handler the tab exposes, and it
 * adds SLS/ULS switch commands with a localized label, a calculate command, a synchronous results
 * reload and a reload flag.
 */
using Common;
using ScageBusinessLibrary;
using System.Windows.Input;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.ViewModels;
using ViewModels.ObservableModels;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Shared.PhaseEnvelope
{
   public enum EnumGraphTable
   {
      [ScageBusinessLibrary.Enums.ScageEnumAttribute("Graphique", null)]
      Graph,
      [ScageBusinessLibrary.Enums.ScageEnumAttribute("Tableau", null)]
      Table,
   }
   /// <summary>
   /// The constraint lets code typed against this interface read EnvelopeLines and SelectedEnvelope
   /// through EnvelopesViewModel.
   /// </summary>
   public interface IPhasesEnvelopesBasedViewModel<TEnvelopeViewModel> : IDataViewModelBased,IContainsResultViewModel where TEnvelopeViewModel: IEnvelopeSelectionHandlerViewModel
   {
      TEnvelopeViewModel EnvelopesViewModel { get; }
      ICommand ChangeSlsUlsToUlsCommand { get; }
      ICommand ChangeSlsUlsToSlsCommand { get; }
      string ElsEluLocalizedText { get; }
      EnumGraphTable ShowGraphTable { get; set; }

      void ReloadResultsSync();

      ICommand CalculateCommand { get; }

      bool ToReload { get; set; }
   }
}
