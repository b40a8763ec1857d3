/*
 * Validates a phase source by checking that its ULS partial factor is present and above zero, then
 * running an extra pass over the SLS and/or ULS configurations that the limit state selects. The
 * constructor registers the property rules. AdditionalValidation appends whatever CheckConfig
 * returns for each configuration that applies to the base class's messages. CheckConfig branches
 * on the model type: Piecoef_Taspie checks both direction variants and their chosen load cases,
 * and every other type checks the Groupie variant.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.Phasage;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;

namespace Providers.Validation.ModelValidation;

public class ValidatableFoxtaPhaseSourceValidatable : ValidatableModel<IPhaseSource>, IValidatableFoxtaPhaseSourceValidatable
{

    public IValidatableProperty<double> PartialFactor { get; }

    public ValidatableFoxtaPhaseSourceValidatable(IPhaseSource model) : base(model)
    {
        // The getter reads the factor from the ULS configuration only, so the SLS configuration's
        // partial factor is not checked by these rules.
        PartialFactor = new ValidatableProperty<double>(() => Model.FoxtaUlsConfig.PartialFactor);

        PartialFactor.Validations.Add(new DoubleMandatoryRule(
            () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get($"PartialFactor")),
            () => true));

        // The lower bound is a constant zero, and the message reports that the value must be
        // greater than 0.
        PartialFactor.Validations.Add(new DoubleIsAboveRule(() => { return 0; }, false,
            () => string.Format(LocalizationProvider.Get("ShouldBeGreaterThan"), LocalizationProvider.Get("PartialFactor"), "0")));
    }

    protected override List<string> AdditionalValidation()
    {
        // Starting from the base list keeps its messages first, with the per-configuration
        // messages appended after them.
        List<string> additionalValidationMessages = base.AdditionalValidation();

        // Sls_Uls (set by the wizard) and None mean both limit states apply: the SLS and ULS
        // configurations are each checked and their messages are added one after the other.
        if (Model.LimitState is EnumLimitState.Sls or EnumLimitState.Sls_Uls or EnumLimitState.None)
            additionalValidationMessages.AddRange(CheckConfig(Model.FoxtaSlsConfig));

        // A plain Uls state skips the SLS check above, and a plain Sls state skips this one.
        if (Model.LimitState is EnumLimitState.Uls or EnumLimitState.Sls_Uls or EnumLimitState.None)
            additionalValidationMessages.AddRange(CheckConfig(Model.FoxtaUlsConfig));

        return additionalValidationMessages;
    }

    private List<string> CheckConfig(IFoxtaPhaseSourceConfig config)
    {
        List<string> additionalValidationMessages = new List<string>();

        if (config.FoxtaPhaseSourceModelType == EnumFoxtaPhaseSourceModelType.Piecoef_Taspie)
        {
            // The error is raised only when both directions hold a default variant, so one
            // non-default direction is enough. A null variant on either side suppresses this
            // message.
            if (config.DirectionXPiecoefVariant != null && config.DirectionXPiecoefVariant.IsDefaultVariant() &&
                config.DirectionYPiecoefVariant != null && config.DirectionYPiecoefVariant.IsDefaultVariant())
                additionalValidationMessages.Add(LocalizationProvider.Get("XOrYPiecoefErrorMessage"));

            // The load case check applies only to a non-default variant that has load cases. A
            // selection of -1 in that case adds the message.
            if (config.DirectionXPiecoefVariant != null && !config.DirectionXPiecoefVariant.IsDefaultVariant() && config.DirectionXPiecoefVariant.LoadCases.Count > 0 &&
                config.SelectedDirectionXPiecoefLoadCase == -1)
                additionalValidationMessages.Add(LocalizationProvider.Get("PieceofLoadCaseNeededErrorMessage"));

            // This mirrors the X check, so with both directions failing the same message appears
            // twice in the list.
            if (config.DirectionYPiecoefVariant != null && !config.DirectionYPiecoefVariant.IsDefaultVariant() && config.DirectionYPiecoefVariant.LoadCases.Count > 0 &&
                config.SelectedDirectionYPiecoefLoadCase == -1)
                additionalValidationMessages.Add(LocalizationProvider.Get("PieceofLoadCaseNeededErrorMessage"));
        }
        else
        {
            // A null Groupie variant produces no message at all. A non-null variant fails if it is
            // default, has a missing or default pile, or has load case -1.
            if (config.GroupieVariant != null)
            {
                if (config.GroupieVariant.IsDefaultVariant() ||
                    config.GroupieVariant.GroupiePile == null ||
                    config.GroupieVariant.GroupiePile.IsDefaultVariant() ||
                    config.GroupieVariant.LoadCase == -1)
                    additionalValidationMessages.Add(LocalizationProvider.Get("GroupieErrorMessage"));
            }
        }

        return additionalValidationMessages;
    }

}
