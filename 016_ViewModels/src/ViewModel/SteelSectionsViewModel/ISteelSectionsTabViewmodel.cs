/*
 * Contract for the steel sections tab: the phase-envelope tab contract bound to the steel section
 * envelope view model, plus two graph-with-table views named AsLong and AsTrans.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.SteelSectionsViewModel
{
   public interface ISteelSectionsTabViewModel : ViewModel.Shared.PhaseEnvelope.IPhasesEnvelopesBasedViewModel<SteelSections.IEnvelopesSteelSectionViewmodel>
   {
      public IGraphWithTableViewModel AsLong { get; }
      public IGraphWithTableViewModel AsTrans { get; }
   }
}
