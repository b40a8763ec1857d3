/*
 * Contract for a result container that holds the SLS check card and a validity flag.
 */
using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.SlsChecks
{
   public interface IModule2ChecksViewModel : IViewModelBased, IContainsResultViewModel
   {
      ICageChecksViewModel CageChecksViewModel { get; }
      bool IsValid { get; }
   }
}
