namespace ViewModels.ObservableModels.CircularCage;

using Providers.Validation.ModelValidation.CircularCage;

using ScageBusinessLibrary.CircularCage;

using SydeNo.ObservableObjects;

/// <summary>
/// Observable wrapper of a circular cage, with change and validation support.
/// </summary>
public interface IObservableCircularCage : IObservableModel<ICircularCage, IValidatableCircularCage>
{
}
