/*
 * Specializes the circular transversal zone view model for the steel sections module. It builds an
 * observable zone whose edits send a Module1 data-changed message. The zone's validation receives
 * a predicate that always returns true. Disposal also releases the observable zone.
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
using ViewModels.ViewModel.Cage;
using ViewModels.ViewModel.CircularCage;


namespace ViewModels.ViewModel.CircularSteelSections {
    public class SteelSectionsCircularTransversalZoneViewModel : CircularTransversalZoneViewModel, ISteelSectionsCircularTransversalZoneViewModel, ICircularTransversalZoneViewModel, IValidationReport {
        public SteelSectionsCircularTransversalZoneViewModel(ICircularTransversalZone zone, IScageFile context) : base(zone, context) {
        }
        protected override void CreateObservableZone() {
            // Notify is passed as the change callback, so every edit to the zone goes out as a
            // Module1 message.
            _transversalZone = new ObservableCircularTransversalZone(TransversalZone, Notify,
                new ValidatableCircularTransversalZone(TransversalZone, () => {
                    return true; }));
        }
        protected override void Notify() {
            _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1, nameof(Notify)));
        }
        protected override void ManagedDispose() {
            base.ManagedDispose();
            if (_transversalZone is IDisposable disp) disp.Dispose();
        }

    }
}
