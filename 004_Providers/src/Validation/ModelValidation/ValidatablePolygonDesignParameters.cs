/*
 * Wraps an ISectionCalculationParameters model in validatable properties for the loads, steel
 * positions, stresses, equivalent diameters and steel areas of a section, and attaches their rules
 * in the constructor. Each property gets its value from a lambda over Model, and each message is
 * built by a lambda too, so both are produced when the lambda is invoked rather than at
 * construction. The class is abstract: a subclass runs this constructor first and can then append
 * section-specific rules to the inherited properties.
 */
using ScageBusinessLibrary.Wall;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using UnitsNet;

namespace Providers.Validation.ModelValidation
{
    public abstract class ValidatablePolygonDesignParameters : ValidatableModel<ISectionCalculationParameters>, IValidatablePolygonDesignParameters
    {
        /// <summary>
        /// Level gets no rule in this constructor, so any check on it comes from
        /// ValidatableProperty itself or from a subclass.
        /// </summary>
        public IValidatableProperty<Length> Level { get; protected set; }
        public IValidatableProperty<Force> NUls { get; protected set; }
        public IValidatableProperty<Torque> MUls { get; protected set; }
        public IValidatableProperty<Force> VUls { get; protected set; }


        public IValidatableProperty<Force> NSls { get; protected set; }
        public IValidatableProperty<Torque> MSls { get; protected set; }

        public IValidatableProperty<Length> Dbottom { get; protected set; }
        public IValidatableProperty<Length> Dtop { get; protected set; }
        public IValidatableProperty<Pressure> SlsSigmaLeft { get; protected set; }
        public IValidatableProperty<Pressure> SlsSigmaRight { get; protected set; }

        public IValidatableProperty<Length> PhiEqTop { get; protected set; }
        public IValidatableProperty<Length> PhiEqBottom { get; protected set; }

        public IValidatableProperty<double> GammaM { get; protected set; }

        public IValidatableProperty<Area> AsLeft { get; protected set; }
        public IValidatableProperty<Area> AsRight { get; protected set; }

        /// <summary>
        /// True when the six load-related properties are valid; the steel positions, stresses,
        /// diameters and areas are not consulted, so this can be true while those still fail.
        /// </summary>
        public bool IsValidatedForCalculationDetails => Level.IsValid && MUls.IsValid && MSls.IsValid && NUls.IsValid && NSls.IsValid && VUls.IsValid;

        public ValidatablePolygonDesignParameters(ISectionCalculationParameters model) : base(model)
        {
            Level = new ValidatableProperty<Length>(() => Model.LoadSection.Level);

            NUls = new ValidatableProperty<Force>(() => Model.LoadSection.Uls.N);
            NUls.Validations.Add(new ForceMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "N " + LocalizationProvider.Get("Uls"))));

            VUls = new ValidatableProperty<Force>(() => Model.LoadSection.Uls.V);
            VUls.Validations.Add(new ForceMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "V " + LocalizationProvider.Get("Uls"))));

            // Uses MNeg when its numeric value is non-zero and falls back to MPos otherwise: MNeg
            // 0 with MPos 120 yields MPos, while MNeg -80 yields MNeg whatever MPos holds. When
            // both are zero, MPos is returned and the mandatory rule sees that value.
            MUls = new ValidatableProperty<Torque>(() => Model.LoadSection.Uls.MNeg.Value != 0 ? Model.LoadSection.Uls.MNeg : Model.LoadSection.Uls.MPos);
            MUls.Validations.Add(new TorqueMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "M " + LocalizationProvider.Get("Uls"))));

            NSls = new ValidatableProperty<Force>(() => Model.LoadSection.Sls.N);
            NSls.Validations.Add(new ForceMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "N " + LocalizationProvider.Get("Sls"))));

            // Same choice for the Sls moment: a non-zero MNeg wins over MPos.
            MSls = new ValidatableProperty<Torque>(() => Model.LoadSection.Sls.MNeg.Value != 0 ? Model.LoadSection.Sls.MNeg : Model.LoadSection.Sls.MPos);
            MSls.Validations.Add(new TorqueMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "M " + LocalizationProvider.Get("Sls"))));


            // Dtop reads SteelPositionModule1 and its message carries the localized "Right" label,
            // while Dbottom below uses "Left".
            Dtop = new ValidatableProperty<Length>(() => Model.SteelPositionModule1.Dtop);
            Dtop.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "d " + LocalizationProvider.Get("Right"))));
            Dtop.Validations.Add(new LengthGreaterOrEqualToZeroValidationRule());

            Dbottom = new ValidatableProperty<Length>(() => Model.SteelPositionModule1.Dbottom);
            Dbottom.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "d " + LocalizationProvider.Get("Left"))));
            Dbottom.Validations.Add(new LengthGreaterOrEqualToZeroValidationRule());

            // Both stresses must be present and not negative; left and right are checked
            // independently.
            SlsSigmaLeft = new ValidatableProperty<Pressure>(() => Model.SlsSigmaLeft);
            SlsSigmaLeft.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "σ " + LocalizationProvider.Get("Sls") + " " + LocalizationProvider.Get("Left"))));
            SlsSigmaLeft.Validations.Add(new PressureGreaterOrEqualToZeroValidationRule());

            SlsSigmaRight = new ValidatableProperty<Pressure>(() => Model.SlsSigmaRight);
            SlsSigmaRight.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "σ " + LocalizationProvider.Get("Sls") + " " + LocalizationProvider.Get("Right"))));
            SlsSigmaRight.Validations.Add(new PressureGreaterOrEqualToZeroValidationRule());

            // The top diameter reads the Right entry of EquivalentDiametersSet and the bottom one
            // the Left entry.
            PhiEqTop = new ValidatableProperty<Length>(() => Model.CrackOpeningInputParameters.EquivalentDiametersSet.Right);
            // Required only when a crack opening is asked; otherwise a missing diameter is not an
            // error.
            PhiEqTop.Validations.Add(new LengthMandatoryRule(() =>
                string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Φ eq"), () => Model.CrackOpeningInputParameters.CrackOpeningRequested));
            // Takes the same CrackOpeningRequested condition as the mandatory rule, so the
            // strictly positive check is also tied to that flag; the first argument is null here.
            PhiEqTop.Validations.Add(new LengthGreaterThanZeroValidationRule(null, () => Model.CrackOpeningInputParameters.CrackOpeningRequested));

            PhiEqBottom = new ValidatableProperty<Length>(() => Model.CrackOpeningInputParameters.EquivalentDiametersSet.Left);
            PhiEqBottom.Validations.Add(new LengthMandatoryRule(() =>
                string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Φ eq"), () => Model.CrackOpeningInputParameters.CrackOpeningRequested));
            PhiEqBottom.Validations.Add(new LengthGreaterThanZeroValidationRule(null, () => Model.CrackOpeningInputParameters.CrackOpeningRequested));

            // The areas get only a mandatory rule, with no sign or range check; AsLeft is labelled
            // "Bottom" and AsRight "Top", each followed directly by the localized "Needed" text
            // with no space.
            AsLeft = new ValidatableProperty<Area>(() => Model.PracticalSteelSectionsSet.AsLeft.Section);
            AsLeft.Validations.Add(new AreaMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "A s " + LocalizationProvider.Get("Bottom") + LocalizationProvider.Get("Needed"))));

            AsRight = new ValidatableProperty<Area>(() => Model.PracticalSteelSectionsSet.AsRight.Section);
            AsRight.Validations.Add(new AreaMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "A s " + LocalizationProvider.Get("Top") + LocalizationProvider.Get("Needed"))));
        }
    }
}
