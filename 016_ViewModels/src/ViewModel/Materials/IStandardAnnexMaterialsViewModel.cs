using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Materials
{
    /// <summary>
    /// National annex card of the materials page.
    /// </summary>
    public interface IStandardAnnexMaterialsViewModel : IStandardAnnexViewModel, IUndoableDataVm<IScageFile>
    {
    }
}
