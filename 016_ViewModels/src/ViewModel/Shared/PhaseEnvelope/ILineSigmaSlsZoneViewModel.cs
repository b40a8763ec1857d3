/*
 * Contract for one sigma SLS zone row, exposing its observable zone object with undo over the file
 * data.
 */
using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.ObservableModels;

namespace ViewModels.ViewModel.Shared.PhaseEnvelope
{
    public interface ILineSigmaSlsZoneViewModel : IUndoableDataVm<IScageFile>
    {
        IObservableSigmaSlsZone ValidatableSigmaSlsZone { get; }
    }

}
