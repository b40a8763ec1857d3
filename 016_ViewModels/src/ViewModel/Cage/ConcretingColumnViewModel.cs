/*
 * Wraps one concreting column model for binding. The constructor builds an observable wrapper
 * around the model, with a validator built on the same model instance. XPosition, YPosition and
 * Diameter read straight through that wrapper. Refresh runs validation again, then raises change
 * notifications so bound views read current values. Disposal also releases the wrapper when it
 * implements IDisposable.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.SharedCage;
using SydeNo.ViewModels;
using ViewModels.ObservableModels.Cage;
using ViewModels.Shared;

namespace ViewModels.ViewModel.Cage;

public class ConcretingColumnViewModel : UndoableDataVm<IScageFile>, IConcretingColumnViewModel
{
    public ConcretingColumnViewModel(
        IConcretingColumn model,
        IScageFile scageFile,
        Action onDataChanged) : base(scageFile)
    {
        // The caller's onDataChanged callback is handed to the wrapper together with the
        // validator.
        ConcretingColumn = new ObservableConcretingColumn(model, onDataChanged, new Providers.Validation.ModelValidation.Cage.ValidatableConcretingColumn(model));
    }

    public SydeNo.ObservableObjects.IObservableProperty<UnitsNet.Length> XPosition => ConcretingColumn.XPosition;
    public SydeNo.ObservableObjects.IObservableProperty<UnitsNet.Length> YPosition => ConcretingColumn.YPosition;
    public SydeNo.ObservableObjects.IObservableProperty<UnitsNet.Length> Diameter => ConcretingColumn.Diameter;
    public IObservableConcretingColumn ConcretingColumn { get; private set; }

    /// <summary>
    /// Falls back to Metric when the context has no project infos.
    /// </summary>
    public SydeNo.ModelUtils.EnumUnitSystem UnitSystem => _context.ProjectInfos?.UnitSystem ?? SydeNo.ModelUtils.EnumUnitSystem.Metric;

    public override void Refresh()
    {
        base.Refresh();
        // Validation runs before the notifications, so views reading the properties afterwards see
        // the new validation state without a change event being fired by the validation itself.
        ConcretingColumn.Validate(fireOnChangedEvent: false);
        OnPropertyChanged(nameof(XPosition));
        OnPropertyChanged(nameof(YPosition));
        OnPropertyChanged(nameof(Diameter));
        OnPropertyChanged(nameof(ConcretingColumn));
    }

    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        (ConcretingColumn as IDisposable)?.Dispose();
    }
}
