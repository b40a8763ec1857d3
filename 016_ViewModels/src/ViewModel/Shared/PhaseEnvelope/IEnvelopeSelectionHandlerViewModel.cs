/*
 * Contract shared by view models that hold envelope lines and track the selected one. The generic
 * phase-envelope tab contract requires its envelope view model to implement this type.
 */
using Common;
using CommunityToolkit.Mvvm.ComponentModel;
using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Shared.PhaseEnvelope
{
   public partial interface IEnvelopeSelectionHandlerViewModel : IDataViewModelBased
   {
      RangeObservableCollection<ILineEnvelopeViewModel> EnvelopeLines { get; }

      ILineEnvelopeViewModel SelectedEnvelope { get; set; }
   }
}
