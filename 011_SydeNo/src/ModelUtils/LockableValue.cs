/*
 * A value read from a calculation callback while locked and from a user value while unlocked; it
 * starts locked, and writes while locked are ignored.
 */
using System;

namespace SydeNo.ModelUtils;

public class LockableValue<T> where T : IComparable
{
    private T _userValue;
    private readonly Func<T> _getCalculatedValue;

    public LockableValue(Func<T> getCalculatedValue, T defaultUserValue)
    {
        _getCalculatedValue = getCalculatedValue;
        _userValue = defaultUserValue;

        IsLocked = true;
    }

    public T Value
    {
        // A null callback makes even a locked value return the user value.
        get => IsLocked == true && _getCalculatedValue is not null ? _getCalculatedValue.Invoke() : _userValue;
        set
        {
            if (IsLocked == true) return;
            _userValue = value;
        }
    }

    public bool IsLocked { get; set; }
}
