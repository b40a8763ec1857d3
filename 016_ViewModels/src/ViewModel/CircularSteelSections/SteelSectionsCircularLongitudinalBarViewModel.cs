/*
 * Specializes the circular longitudinal bar view model for the steel sections module. Its
 * observable bar, validation, bar lines and creation wizard all read calculation parameters and
 * wall distance from the current case's project. Every change sends a Module1 data-changed
 * message. The base constructor runs first, then the wizard is created, then the bars are
 * initialized.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using Providers.Validation.ModelValidation.CircularCage;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using System;
using ViewModels.Messages;
using ViewModels.ObservableModels.CircularCage;
using ViewModels.ViewModel.CircularCage;
namespace ViewModels.ViewModel.CircularSteelSections {
    internal class SteelSectionsCircularLongitudinalBarViewModel : CircularLongitudinalBarViewModel, ISteelSectionsCircularLongitudinalBarViewModel, ICircularLongitudinalBarViewModel {
        public SteelSectionsCircularLongitudinalBarViewModel(ICircularLongitudinalBar longitudinalBar, IScageFile scageFile, Func<CircularLongitudinalBarViewModel, bool> isSelected) : base(longitudinalBar, scageFile, isSelected) {
            CreationWizard = new SteelSectionsLongitudinalBarWizardViewModel(scageFile);
            InitBars();
        }

        protected override void CreateObservableBar() {
            // Validation reads the minimal wall distance through the bar's parent cage each time
            // it is evaluated. Its last argument is a predicate that always returns true.
            _longitudinalBar = new ObservableCircularLongitudinalBar(LongitudinalBar, Notify,
                new ValidatableCircularLongitudinalBar(LongitudinalBar, ProjectInfos, _context.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters,
                    () => LongitudinalBar.ParentCircularCage.CageProperties.MinimalDistanceWithWall, () => true));
        }

        protected override IPositionedBarTypeViewModel CreateLine(IPositionedBarType fromParams) {
            // New lines are numbered after the existing ones; for example, with three items the
            // new line gets number 4. Each line shares this view model's undo root.
            return new SteelSectionsPositionedBarTypeViewModel(BarItems.Count + 1, fromParams,  _context) { UndoRootValue = UndoRootValue };
        }

        public override void Notify() {
            _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1, nameof(Notify)));
        }

        /// <summary>
        /// Resolved through the current case on every access, so it follows whichever case is
        /// current at the time of the call.
        /// </summary>
        protected override ICalculationParameters CalcParameters => _context.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters;


        /// <summary>
        /// Unlike the validation lambda above, this reads the distance from the current project's
        /// circular cage, not from the bar's parent cage.
        /// </summary>
        protected override UnitsNet.Length GetMinimalDistanceWithWall() {
            return _context.ProjectCaseManager.CurrentCase.ScageProject.CircularCage.CageProperties.MinimalDistanceWithWall;
        }

        protected override void ManagedDispose() {
            base.ManagedDispose();
            CreationWizard.Dispose();
            // The wizard and the observable bar are created by this class, so it disposes them
            // after the base cleanup.
            if (_longitudinalBar is IDisposable disp) disp.Dispose();
        }
    }
}
