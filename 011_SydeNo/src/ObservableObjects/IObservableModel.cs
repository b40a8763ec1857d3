/*
 * Observable wrapper over a model that reports validation results; SetModel pairs the model with
 * its validatable counterpart.
 */
using SydeNo.Validation;

namespace SydeNo.ObservableObjects;

public interface IObservableModel<T, V>: IValidationResult
    where T : class
where V: IValidatableModel<T>
{
    public T Model { get; }

    void Validate(bool fireOnChangedEvent);

    public void SetModel(T model, V validatableModel);
}
