using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Materials
{
    /// <summary>
    /// Partial factors line of the materials page.
    /// </summary>
    public interface IPartialFactorLineMaterialsViewModel : IPartialFactorLineViewModel
    {
    }
}
