/*
 * Specializes the positioned bar type view model for the steel sections module. Each line wraps
 * its bar in an observable whose edits send a Module1 data-changed message. Its validation reads
 * the project information, the current case's calculation parameters and the cage's minimal wall
 * distance.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using Providers.Validation.ModelValidation.CircularCage;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CircularCage;
using System;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.ObservableModels.CircularCage;
using ViewModels.ViewModel.CircularCage;
namespace ViewModels.ViewModel.CircularSteelSections {
    public class SteelSectionsPositionedBarTypeViewModel : PositionedBarTypeViewModel, ISteelSectionsPositionedBarTypeViewModel {
        public SteelSectionsPositionedBarTypeViewModel(int lineNb, IPositionedBarType bar, IScageFile context) : base(lineNb, bar, context) {
            // Replaces the base class's _bar after the base constructor has run. GetValidatable
            // can then use the _modelBar and _context fields set there.
            _bar = new ObservablePositionedBarType(bar, Notify, GetValidatable());
        }
        protected override IValidatablePositionedBarType GetValidatable() {
            return new ValidatablePositionedBarType(_modelBar, _context.ProjectInfos, _context.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters,
                () => { return _context.ProjectCaseManager.CurrentCase.ScageProject.CircularCage.CageProperties.MinimalDistanceWithWall; });
        }
        protected override void Notify() {
            _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1, nameof(Notify)));
        }
        protected override void ManagedDispose() {
            base.ManagedDispose();
            // The observable bar made in the constructor is disposed here after the base cleanup.
            if (_bar is IDisposable disp) disp.Dispose();
        }

    }
}
