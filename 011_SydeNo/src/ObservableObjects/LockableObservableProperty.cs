/*
 * An observable property whose value goes through a LockableValue fetched from getModel on every
 * access, with a command that flips the lock.
 */
using System;
using CommunityToolkit.Mvvm.Input;
using SydeNo.ModelUtils;
using SydeNo.Validation;

namespace SydeNo.ObservableObjects;

public class LockableObservableProperty<T> : ObservableProperty<T>, ILockableObservableProperty<T> where T : IComparable
{
    private readonly Func<LockableValue<T>> _getModel;

    public RelayCommand InvertLockCommand { get; }

    public LockableObservableProperty(Func<LockableValue<T>> getModel, Action onChanged, Func<IValidationResult> validationResult) : base(
        () => getModel.Invoke().Value,
        n => getModel.Invoke().Value = n,
        onChanged,
        validationResult
        )
    {
        _getModel = getModel;
        InvertLockCommand = new RelayCommand(InvertLock);
    }

    public bool IsLocked
    {
        // A null model reads as locked.
        get => _getModel.Invoke()?.IsLocked ?? true;
        set
        {
            // Changing the lock is ignored while the value is null.
            if (Value is null) return;
            _getModel.Invoke().IsLocked = value;
            OnChanged?.Invoke();
        }
    }

    private void InvertLock()
    {
        IsLocked = !IsLocked;
        // Flipping the lock switches Value between calculated and user value, so bindings to it,
        // to IsLocked and to the icon are refreshed.
        OnPropertyChanged(nameof(Value));
        OnPropertyChanged(nameof(IsLocked));
        OnPropertyChanged(nameof(LockImage));
    }

    public string LockImage => IsLocked
        ? "pack://application:,,,/Resources;component/Images/Icons/locked.png"
        : "pack://application:,,,/Resources;component/Images/Icons/unlocked.png";
}
