/*
 * Validates a phasage's parameters and wraps each of its envelopes in its own validator, passing
 * on the same calculation parameters and dtop/dbottom flag. Dtop and Dbottom are validated only
 * when that flag is true and the wall section is rectangular. In that case each must be present,
 * non-negative and below half the rectangular section's thickness. Offset must be present and
 * non-negative in every case.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Phasage;
using UnitsNet;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;

namespace Providers.Validation.ModelValidation;

public class ValidatablePhasage : ValidatableModel<IPhasage>, IValidatablePhasage
{
    private readonly ICalculationParameters _calcParameters;

    public IValidatableProperty<Length> Offset { get; }
    public IValidatableProperty<Length> MaxCalculationStep { get; }
    public IValidatableProperty<Length> Dbottom { get; }
    public IValidatableProperty<Length> Dtop { get; }

    public List<IValidatableEnvelope> Envelopes { get; private set; }


    public ValidatablePhasage(IPhasage model, ICalculationParameters calcParameters, bool validateDTopandDBottom = true) : base(model)
    {
        _calcParameters = calcParameters;

        // The condition is a lambda, so the section type is read each time the condition is
        // evaluated rather than fixed at construction.
        Dtop = new ValidatableProperty<Length>(() => { return Model.PhasageParameters.Dtop; },
            () => validateDTopandDBottom && _calcParameters.SectionType == WallSectionType.Rectangular);

        Dtop.Validations.Add(new LengthMandatoryRule(
            () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), $"d{LocalizationProvider.Get("Right")}"),
            () => true));
        Dtop.Validations.Add(new LengthGreaterOrEqualToZeroValidationRule());
        // The limit is recomputed from the current geometry on each evaluation. For example, a
        // thickness of 0.4 m gives a limit of 0.2 m.
        Dtop.Validations.Add(new LengthIsBelowValueRule(() => { return _calcParameters.RectangularSectionGeometry.Thickness / 2; }, false,
            () => string.Format(LocalizationProvider.Get("ShouldBeLesserErrorMessage"), $"d{LocalizationProvider.Get("Right")}", $"{LocalizationProvider.Get("Thickness")} / 2")));

        // This mirrors Dtop, with its messages labelled "Left" where Dtop's use "Right".
        Dbottom = new ValidatableProperty<Length>(() => { return Model.PhasageParameters.Dbottom; },
            () => validateDTopandDBottom && _calcParameters.SectionType == WallSectionType.Rectangular);

        Dbottom.Validations.Add(new LengthMandatoryRule(
            () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), $"d{LocalizationProvider.Get("Left")}"),
            () => true));
        Dbottom.Validations.Add(new LengthGreaterOrEqualToZeroValidationRule());
        Dbottom.Validations.Add(new LengthIsBelowValueRule(() => { return _calcParameters.RectangularSectionGeometry.Thickness / 2; }, false,
            () => string.Format(LocalizationProvider.Get("ShouldBeLesserErrorMessage"), $"d{LocalizationProvider.Get("Left")}", $"{LocalizationProvider.Get("Thickness")} / 2")));

        Offset = new ValidatableProperty<Length>(() => { return Model.PhasageParameters.Offset; });
        // Here the non-negative rule is registered before the mandatory rule, which is the reverse
        // of the Dtop and Dbottom order.
        Offset.Validations.Add(new LengthGreaterOrEqualToZeroValidationRule());
        Offset.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "aL"), () => true));

        Envelopes = new List<IValidatableEnvelope>();

        // The list is built once from the envelopes present at construction, so envelopes added to
        // the model afterwards get no validator here.
        foreach (IEnvelope envelope in Model.Envelopes)
        {
            Envelopes.Add(new ValidatableEnvelope(envelope, calcParameters, validateDTopandDBottom));
        }
    }

}
