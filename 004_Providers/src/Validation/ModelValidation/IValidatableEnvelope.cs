using System.Collections.Generic;
using ScageBusinessLibrary.Phasage;
using SydeNo.Validation;

namespace Providers.Validation.ModelValidation;

/// <summary>
/// An envelope and its SLS stress zones.
/// </summary>
public interface IValidatableEnvelope : IValidatableModel<IEnvelope>
{
    List<IValidatableSigmaSlsZone> SigmaSlsZones { get; }
}
