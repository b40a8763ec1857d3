using ViewModels.ViewModel.CircularCage;

namespace ViewModels.ViewModel.CircularSteelSections
{
    /// <summary>
    /// Longitudinal bar wizard of the circular steel sections page.
    /// </summary>
    public interface ISteelSectionsLongitudinalBarWizardViewModel : ILongitudinalBarWizardViewModel
    {
    }
}
