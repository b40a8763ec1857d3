/*
 * Comparable observable property adding an IsLocked flag, an InvertLockCommand relay command and a
 * LockImage string.
 */
using CommunityToolkit.Mvvm.Input;

 namespace SydeNo.ObservableObjects;

public interface ILockableObservableProperty<T>: IObservableProperty<T> where T:System.IComparable
{
    public RelayCommand InvertLockCommand { get; }

    public bool IsLocked { get; set; }

    public string LockImage { get; }
}
