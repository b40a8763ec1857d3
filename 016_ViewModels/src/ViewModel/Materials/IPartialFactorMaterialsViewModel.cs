using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Materials
{
    /// <summary>
    /// Partial factors card of the materials page (factors of the current case's wall material).
    /// </summary>
    public interface IPartialFactorMaterialsViewModel : IPartialFactorViewModel
    {
    }
}
