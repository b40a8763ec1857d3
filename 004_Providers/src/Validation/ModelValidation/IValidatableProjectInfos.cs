/*
 * Wraps project infos for validation, exposing only WkMaxCoefficient as a validatable double.
 */
using SydeNo.Validation;
using UnitsNet;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;

namespace Providers.Validation.ModelValidation;

public interface IValidatableProjectInfos : IValidatableModel<IProjectInfos>
{
    IValidatableProperty<double> WkMaxCoefficient { get; }
}
