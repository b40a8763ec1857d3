/*
 * Wraps one pile diameter in an observable, validated value for a view. Every change to the value
 * sends a data-changed message through the messenger from the service locator. The message's
 * change type is the one given to the constructor. The unit system and length unit are read from
 * the file's project information on every access. Refresh re-announces them, and disposal releases
 * the observable wrapper and its value.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using Providers;
using Providers.DataFormater;
using Providers.Validation.ModelValidation.CircularPreliminaryDesign;
using ScageBusinessLibrary;
using ScageBusinessLibrary.PreliminaryDesign;
using System;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.ObservableModels.CircularPreliminaryDesign;
using ViewModels.ViewModel.Cage;


namespace ViewModels.ViewModel.CircularPreliminaryDesign {

    public class PilePreliminaryDesignDiameterViewModel : UndoableDataVm<IScageFile>, IPilePreliminaryDesignDiameterViewModel {

        public ObservableModels.CircularPreliminaryDesign.IObservableDiameter _observableDiameter;

        public PilePreliminaryDesignDiameterViewModel(IScageFile context, IDiameter diameter, DataChangedType dataChangedType) : base(context) {

            Diameter = diameter;

            _observableDiameter = new ObservableModels.CircularPreliminaryDesign.ObservableDiameter(diameter,
                () => {
                    // The callback closes over the constructor's dataChangedType, so each instance
                    // reports its edits under whatever change type its creator chose.
                    _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(dataChangedType));
                },
                new ValidatableDiameter(diameter));
        }

        public IDiameter Diameter { get; }
        public IObservableProperty<Length> Value => _observableDiameter.Value;
        public EnumUnitSystem UnitSystem => _context.ProjectInfos.UnitSystem;
        /// <summary>
        /// When the formatter returns null for the current unit system, the label falls back to an
        /// empty string instead of null.
        /// </summary>
        public string LengthUnit => MeterLengthDataFormater.GetUnit(_context.ProjectInfos.UnitSystem) ?? "";

        /// <summary>
        /// Value, UnitSystem and LengthUnit raise no change events of their own when the project's
        /// unit system changes, so a refresh raises them explicitly after the base refresh.
        /// </summary>
        public override void Refresh() {
            base.Refresh();
            OnPropertyChanged(nameof(Value));
            OnPropertyChanged(nameof(UnitSystem));
            OnPropertyChanged(nameof(LengthUnit));
        }

        protected override void ManagedDispose() {
            base.ManagedDispose();
            if (_observableDiameter is IDisposable disp) disp.Dispose();
            if (Value is IDisposable disp2) disp2.Dispose();
        }
    }
}
