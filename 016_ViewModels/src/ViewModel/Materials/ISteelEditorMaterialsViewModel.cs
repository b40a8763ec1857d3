using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Materials
{
    /// <summary>
    /// Steel card of the materials page.
    /// </summary>
    public interface ISteelEditorMaterialsViewModel : ISteelEditorViewModel, IUndoableDataVm<IScageFile>
    {
    }
}
