using ViewModels.ViewModel.CircularCage;

namespace ViewModels.ViewModel.CircularSteelSections
{
    /// <summary>
    /// Transversal zone editor of the circular steel sections page.
    /// </summary>
    public interface ISteelSectionsCircularTransversalZoneViewModel : ICircularTransversalZoneViewModel
    {
    }
}
