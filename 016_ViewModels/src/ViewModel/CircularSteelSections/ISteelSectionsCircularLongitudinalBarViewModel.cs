using ViewModels.ViewModel.CircularCage;

namespace ViewModels.ViewModel.CircularSteelSections
{
    /// <summary>
    /// Longitudinal bar editor of the circular steel sections page.
    /// </summary>
    public interface ISteelSectionsCircularLongitudinalBarViewModel : ICircularLongitudinalBarViewModel
    {
    }
}
