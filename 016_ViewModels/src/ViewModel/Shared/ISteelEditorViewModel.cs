/*
 * Contract for viewing steel properties through getters only: EpsilonUk and EpsilonUd as formatted
 * strings, the steel class and branch, and an observable steel design object.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;
using ViewModels.ObservableModels;
using ViewModels.Shared;
using ViewModels.ViewModel.Data;

namespace ViewModels.ViewModel.Shared
{
    public interface ISteelEditorViewModel : IDataViewModelBased, Cards.ICard
    {
        public string EpsilonUk { get; }
        public string EpsilonUd { get; }
        public EnumSteelClass Class { get; }
        public EnumSteelBranch Branch { get; }
        public IObservableSteelDesign SteelDesign { get; }
    }
}
