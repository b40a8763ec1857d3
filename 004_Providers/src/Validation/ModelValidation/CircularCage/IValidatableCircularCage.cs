/*
 * Wraps a circular cage for validation as a tree made of a list of validatable cage elements plus
 * the validatable cage properties.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.CircularCage;
using SydeNo.Validation;

namespace Providers.Validation.ModelValidation.CircularCage;

public interface IValidatableCircularCage : IValidatableModel<ICircularCage>
{
    List<IValidatableCircularCageElement> CageElements { get; }
    IValidatableCircularCageProperties CageProperties { get; }
}
