using System;
using System.Collections.Generic;
using SydeNo.Validation;
using SydeNo.ViewModels;

namespace SydeNo.ObservableObjects;

/// <summary>
/// Binds a value exposed through getter and setter delegates, adds undo tracking and validation,
/// and leaves the storage itself to the delegates.
/// </summary>
public class ObservableProperty<T>: UndoableDataVm, IObservableProperty<T> where T: IComparable
{
    protected Func<T> _getter;
    protected Action<T> _setter;

    public Func<IValidationResult> Validatable { get; }

    public Action OnChanged { get; }

    public ObservableProperty(Func<T> getter, Action<T> setter, Action onChanged, Func<IValidationResult> validationResult)
    {
        _getter = getter;
        _setter = setter;
        OnChanged = onChanged;
        Validatable = validationResult;
    }

    /// <summary>
    /// The validation delegate is invoked on every read, so the errors always reflect the current
    /// model state. Without a delegate there are no errors.
    /// </summary>
    public List<string> Errors => Validatable?.Invoke().Errors ?? new List<string>();

    public string? AllErrorsInOne => Validatable?.Invoke().AllErrorsInOne;

    public string? FirstError => Validatable?.Invoke().FirstError;

    public T Value
    {
        get => _getter.Invoke();
        set
        {
            // An unchanged value is skipped, so no undo entry is stacked and no change callback
            // runs.
            if (Value.Equals(value)) return;
            // StackUndo records the new and old values and returns the value that is passed on to
            // the setter.
            _setter.Invoke(this.StackUndo(value, Value)); //sets the variable
            // OnChanged runs before the notifications, so dependent model state is updated by the
            // time the bindings re-read.
            OnChanged?.Invoke();
            Update();
        }
    }

    public bool IsValid => Validatable?.Invoke().IsValid ?? true;

    public override void Update()
    {
        OnPropertyChanged(nameof(Value));
        OnPropertyChanged(nameof(FirstError));
        OnPropertyChanged(nameof(Errors));
        OnPropertyChanged(nameof(AllErrorsInOne));
        OnPropertyChanged(nameof(IsValid));
    }

    /// <summary>
    /// Compares the current instance with another object of the same type and returns an integer that indicates whether the
    /// current instance precedes, follows, or occurs in the same position in the sort order as the other object.
    /// </summary>
    /// <param name="obj">The object to compare with this instance.</param>
    /// <returns>A value less than zero if this instance precedes obj in the sort order; zero if this instance occurs in the same
    /// position as obj; and a value greater than zero if this instance follows obj.</returns>
    /// <exception cref="InvalidOperationException">Thrown if obj is not an instance of type ObservableProperty<T>.</exception>
    public int CompareTo(object? obj)
    {
        // Only another ObservableProperty of the same T can be compared with this one.
        if (obj is not ObservableProperty<T> p)
        {
            throw new InvalidOperationException();
        }

        return Value.CompareTo(p.Value);
    }
}
