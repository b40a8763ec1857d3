/*
 * Base for view models that wrap a model and its validator: SetModel swaps both, validates at once
 * and raises change notices for the error properties. Errors come straight from the validator's
 * list, so they reflect its last Validate call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SydeNo.Validation;
using SydeNo.ViewModels;

namespace SydeNo.ObservableObjects;

public abstract class ObservableModel<T, V> : SimpleObservableObject, IObservableModel<T, V> where T : class where V : IValidatableModel<T>
{
    protected T _model;
    protected V _validatableModel;
    protected Action OnChanged { get; }

    protected ObservableModel(T model, Action onChanged, V validatableModel)
    {
        SetModel(model, validatableModel);
        OnChanged = onChanged;
    }

    public List<string> Errors => _validatableModel.Errors;
    public string AllErrorsInOne => string.Join("\n", Errors);
    public string? FirstError => Errors.FirstOrDefault();
    public bool IsValid => !Errors.Any();

    /// <summary>
    /// Raises no property notices itself; the OnChanged callback runs only when requested.
    /// </summary>
    public void Validate(bool fireOnChangedEvent)
    {
        _validatableModel.Validate();
        if (fireOnChangedEvent)
        {
            OnChanged?.Invoke();
        }
    }

    public T Model => _model;

    public void SetModel(T model, V validatableModel)
    {
        _model = model;
        // Each disposable model set here joins the inherited group, and earlier ones stay
        // registered until that group is disposed.
        if (model is IDisposable disposable)
        {
            _group.Register(disposable);
        }
        _validatableModel = validatableModel;
        _validatableModel.Validate();
        Update();
    }

    private void Update()
    {
        OnPropertyChanged(nameof(Errors));
        OnPropertyChanged(nameof(IsValid));
        OnPropertyChanged(nameof(FirstError));
        OnPropertyChanged(nameof(AllErrorsInOne));
    }
}
