/*
 * Observable contract for a circular load section, typed over ICircularLoadsSection and its
 * validatable form, and reporting validation results. It exposes five Uls values (NUls, MxUls,
 * MyUls, VxUls, VyUls) and three Sls values as UnitsNet Force and Torque quantities.
 */
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary.Loads;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public interface IObservableCircularLoadsSection : IObservableModel<ICircularLoadsSection, IValidatableCircularLoadSection>, IValidationResult
{
    IObservableProperty<UnitsNet.Force> NUls { get; }
    IObservableProperty<UnitsNet.Torque> MxUls { get; }
    IObservableProperty<UnitsNet.Torque> MyUls { get; }
    IObservableProperty<UnitsNet.Force> VxUls { get; }
    IObservableProperty<UnitsNet.Force> VyUls { get; }
    IObservableProperty<UnitsNet.Force> NSls { get; }
    IObservableProperty<UnitsNet.Torque> MxSls { get; }
    IObservableProperty<UnitsNet.Torque> MySls { get; }
}
