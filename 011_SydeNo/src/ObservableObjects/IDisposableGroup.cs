using System;
using System.Collections.Generic;

namespace SydeNo.ObservableObjects;

///<summary>
/// Represents a class that wraps disposable resources
///</summary>
public class IDisposableGroup: IDisposable
{
    private readonly List<IDisposable> _disposables = new();

    ///<summary>
    /// Register a <see cref="IDisposable"/> to the <see cref="IDisposableGroup"/> that will be disposed when this entity will
    ///</summary>
    public void Register(IDisposable disposable)
    {
        _disposables.Add(disposable);
    }

    ///<summary>
    /// Dispose this entity and the resources
    ///</summary>
    public void Dispose()
    {
        // Items stay in the list after disposal, so calling Dispose twice disposes each item
        // again.
        foreach (var disposable in _disposables)
        {
            disposable.Dispose();
        }
    }
}
