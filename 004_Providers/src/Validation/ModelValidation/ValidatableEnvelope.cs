using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using System.Collections.Generic;
using SydeNo.Localisation;
using SydeNo.Validation;

namespace Providers.Validation.ModelValidation
{
    /// <summary>
    /// Represents a validatable envelope that encapsulates multiple sigma SLS zones in a phase curve.
    /// </summary>
    /// <remarks>This class wraps the specified envelope model and provides validation for its sigma SLS
    /// zones. It is typically used in scenarios such as material or structural analysis where zones must be validated
    /// according to defined criteria. All zones are validated upon construction; further changes to the model or
    /// zones require creating a new instance for validation.</remarks>
    public class ValidatableEnvelope : ValidatableModel<IEnvelope>, IValidatableEnvelope
    {
        /// <summary>
        /// Gets a collection of validatable sigma SLS zones for the phase curve.
        /// </summary>
        public List<IValidatableSigmaSlsZone> SigmaSlsZones { get; private set; }
        /// <summary>
    /// Initializes a new instance of the ValidatableEnvelope class using the specified envelope model and calculation
    /// parameters.
    /// </summary>
    /// <remarks>This constructor validates the provided model and its associated sigma SLS zones based on
    /// the given calculation parameters. Use this class to ensure that all relevant zones in the envelope meet the
    /// specified criteria. The validation is performed once during construction; any modifications to the underlying
    /// model or its zones after instantiation will require creating a new ValidatableEnvelope instance for
    /// revalidation.</remarks>
    /// <param name="model">The envelope model containing the zones to be validated.</param>
    /// <param name="calculationParameters">The calculation parameters used to determine how zones are validated.</param>
    public ValidatableEnvelope(IEnvelope model, ICalculationParameters calculationParameters, bool validateSigmaZones = true) : base(model)
        {
            // The zone list is rebuilt from the model only here, so zones added to or removed from
            // the model later are not reflected until a new instance is made.
            SigmaSlsZones = [];
            foreach (ISigmaSlsZone zone in Model.SigmaSlsZones)
            {
                // Each zone gets the same calculation parameters and flag; with validateSigmaZones
                // false the zones are still wrapped and listed, and the flag is handed on to
                // ValidatableSigmaSlsZone. An empty model yields an empty list.
                SigmaSlsZones.Add(new ValidatableSigmaSlsZone(zone, calculationParameters,validateSigmaZones));
            }
        }
    }
}
