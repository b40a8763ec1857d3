using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Materials
{
    /// <summary>
    /// Concrete card of the materials page.
    /// </summary>
    public interface IConcreteEditorMaterialsViewModel : IConcreteEditorViewModel, IUndoableDataVm<IScageFile>
    {
    }
}
