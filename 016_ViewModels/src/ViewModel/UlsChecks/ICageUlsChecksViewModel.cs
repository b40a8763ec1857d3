/*
 * Contract for the ULS check card, exposing allowable bending moment and shear charts and a
 * settable handler for selecting ULS envelopes.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.UlsChecks
{
    public interface ICageUlsChecksViewModel : Cards.ICard, IContainsResultViewModel
    {
        IGraphWithTableViewModel AllowableBendingMomentChart { get; }
        IGraphWithTableViewModel AllowableShearChart { get; }
        IUlsEnvelopesSelectionHandlerViewModel EnvelopeSelectionHandler { get; set; }
    }
}
