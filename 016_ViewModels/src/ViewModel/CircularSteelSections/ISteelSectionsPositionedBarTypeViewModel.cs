using ViewModels.ViewModel.CircularCage;

namespace ViewModels.ViewModel.CircularSteelSections
{
    /// <summary>
    /// Positioned bar type line of the circular steel sections page.
    /// </summary>
    public interface ISteelSectionsPositionedBarTypeViewModel : IPositionedBarTypeViewModel
    {
    }
}
