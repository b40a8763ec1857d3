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
   public partial interface IEnvelopesSteelSectionViewmodel : IEnvelopeSelectionHandlerViewModel, IDataViewModelBased
   {
      public string Title { get; set; }
      public ICommand ReloadResultsCommand { get; }
      public CommunityToolkit.Mvvm.Input.RelayCommand AlCalculationCommand { get; }
      // OffsetValue, DbottomValue and DtopValue (UnitsNet lengths) are declared in the other half.
      IObservablePhasagePhasesEnvelopes ValidatableEnvelopesViewModelPhasesEnvelopes { get; }
      IObservablePhasageSteelSections ValidatableEnvelopesViewModelSteelSections { get; }
      // ErrorMessage is declared in the other half.
   }
}
