using Common;
using ScageBusinessLibrary;
using System.Windows.Input;
using UnitsNet;
using ViewModels.ObservableModels;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;

namespace ViewModels.ViewModel.SteelSections
{
   /// <summary>
   /// Envelope selector for steel section results, adding offset and cover lengths and an error
   /// text.
   /// </summary>
   public interface IEnvelopesSteelSectionViewmodel : IEnvelopeSelectionHandlerViewModel, IDataViewModelBased
   {
      public string Title { get; set; }
      public ICommand ReloadResultsCommand { get; }
      public CommunityToolkit.Mvvm.Input.RelayCommand AlCalculationCommand { get; }
      /// <summary>
      /// Lengths use UnitsNet quantities, so unit conversion happens at display time.
      /// </summary>
      public Length OffsetValue { get; set; }
      public Length DbottomValue { get; set; }
      public Length DtopValue { get; set; }
      IObservablePhasagePhasesEnvelopes ValidatableEnvelopesViewModelPhasesEnvelopes { get; }
      IObservablePhasageSteelSections ValidatableEnvelopesViewModelSteelSections { get; }
      /// <summary>
      /// Settable so the last failure can be shown beside the results.
      /// </summary>
      public string ErrorMessage { get; set; }
   }
}
