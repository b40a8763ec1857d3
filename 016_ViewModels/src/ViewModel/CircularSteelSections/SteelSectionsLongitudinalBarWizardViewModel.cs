/*
 * A longitudinal bar creation wizard that takes its calculation parameters and minimal wall
 * distance from the current case's project. It resolves both on each access.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using UnitsNet;
using ViewModels.ViewModel.CircularCage;

namespace ViewModels.ViewModel.CircularSteelSections {
    public class SteelSectionsLongitudinalBarWizardViewModel : LongitudinalBarWizardViewModel, ISteelSectionsLongitudinalBarWizardViewModel {
        public SteelSectionsLongitudinalBarWizardViewModel(IScageFile context) : base(context) {
        }
        protected override ICalculationParameters CalcParameters => _context.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters;
        protected override Length GetMinimalDistanceWithWall() {
            return _context.ProjectCaseManager.CurrentCase.ScageProject.CircularCage.CageProperties.MinimalDistanceWithWall;
        }
    }
}
