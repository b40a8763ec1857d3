/*
 * Validates one serviceability stress zone: a level, crack widths and stresses. Each property has
 * its own activation condition, built from the validateSigmaZones flag plus the project and
 * section type of the calculation parameters. For a detailed design, a circular section activates
 * SigmaSls and WkMax, and a rectangular section activates the Left and Right variants. Level
 * depends only on the flag. When the flag is false, no property in the zone is active.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Phasage;

using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;

namespace Providers.Validation.ModelValidation
{
	public class ValidatableSigmaSlsZone : ValidatableModel<ISigmaSlsZone>, IValidatableSigmaSlsZone
	{
		#region Properties

        /// <summary>
        /// Read by the activation lambdas, so the conditions see these parameters as they are
        /// whenever the lambdas run.
        /// </summary>
        private readonly ICalculationParameters _calculationParameters;
        public IValidatableProperty<UnitsNet.Length> Level { get; }
        public IValidatableProperty<UnitsNet.Length> WkMax { get; }
        public IValidatableProperty<UnitsNet.Length> WkMaxLeft { get; }
        public IValidatableProperty<UnitsNet.Length> WkMaxRight { get; }
        public IValidatableProperty<UnitsNet.Pressure> SigmaSls { get; }
        public IValidatableProperty<UnitsNet.Pressure> SigmaSlsLeft { get; }
        public IValidatableProperty<UnitsNet.Pressure> SigmaSlsRight { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Passing validateSigmaZones as false turns off every property in the zone, whatever the
        /// project or section type.
        /// </summary>
        public ValidatableSigmaSlsZone(ISigmaSlsZone model,
                                       ICalculationParameters calculationParameters,
                                       bool validateSigmaZones = true) : base(model)
		{
            _calculationParameters = calculationParameters;

            #region SigmaSls

            // The single stress applies only to a circular section of a detailed design, the one
            // section whose envelopes read a single value; any other project or section type skips
            // it.
            SigmaSls = new ValidatableProperty<UnitsNet.Pressure>(() => Model.SigmaSls,
                                                                  () => validateSigmaZones
                                                                      && calculationParameters.ProjectType == ProjectType.DetailedDesign
                                                                      && calculationParameters.SectionType == WallSectionType.Circular);
            // A stress value is required and must be strictly positive whenever the circular case
            // is active.
            SigmaSls.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"),
                                                                                   "σ " + LocalizationProvider.Get("Sls")),
                                                               () => true));
            // Strictly positive, so a zero stress fails here, while the crack widths below accept
            // zero.
            SigmaSls.Validations.Add(new PressureGreaterThanZeroValidationRule());

			#endregion

			#region SigmaSlsLeft

			// Left and right stresses apply only to a rectangular section of a detailed design, so
			// exactly one of the two stress groups is active for a given section type, and neither
			// for other types.
			SigmaSlsLeft = new ValidatableProperty<UnitsNet.Pressure>(() => Model.SigmaSlsLeft,
																	  () => validateSigmaZones
                                                                          && _calculationParameters.ProjectType == ProjectType.DetailedDesign
                                                                          && _calculationParameters.SectionType == WallSectionType.Rectangular);
			SigmaSlsLeft.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"),
																					   "σ " + LocalizationProvider.Get("Sls") + " " + LocalizationProvider.Get("Left")),
																   () => true));
            SigmaSlsLeft.Validations.Add(new PressureGreaterThanZeroValidationRule());

			#endregion

			#region SigmaSlsRight

			SigmaSlsRight = new ValidatableProperty<UnitsNet.Pressure>(() => Model.SigmaSlsRight,
																	   () => validateSigmaZones
                                                                           && _calculationParameters.ProjectType == ProjectType.DetailedDesign
                                                                           && _calculationParameters.SectionType == WallSectionType.Rectangular);
			SigmaSlsRight.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"),
																						"σ " + LocalizationProvider.Get("Sls") + " " + LocalizationProvider.Get("Right")),
																	() => true));
            SigmaSlsRight.Validations.Add(new PressureGreaterThanZeroValidationRule());

			#endregion

			#region WkMax

			// WkMax uses the same circular detailed-design condition as SigmaSls. Example:
			// DetailedDesign with a Circular section makes both active, and a Rectangular section
			// skips both.
			WkMax = new ValidatableProperty<UnitsNet.Length>(() => Model.WkMax,
													() => validateSigmaZones
                                                          && _calculationParameters.ProjectType == ProjectType.DetailedDesign
                                                          && _calculationParameters.SectionType == WallSectionType.Circular);
			// Crack width has no mandatory rule, only a sign check that allows zero.
			WkMax.Validations.Add(new LengthGreaterOrEqualToZeroValidationRule());

			#endregion

			#region WkMaxLeft

			// Active under the rectangular detailed-design condition, together with SigmaSlsLeft
			// and SigmaSlsRight.
			WkMaxLeft = new ValidatableProperty<UnitsNet.Length>(() => Model.WkMaxLeft,
														 () => validateSigmaZones
                                                             && _calculationParameters.ProjectType == ProjectType.DetailedDesign
                                                             && _calculationParameters.SectionType == WallSectionType.Rectangular);
			WkMaxLeft.Validations.Add(new LengthGreaterOrEqualToZeroValidationRule());

			#endregion

			#region WkMaxRight

			// Mirrors WkMaxLeft: the same rectangular condition and the same non-negative rule.
			WkMaxRight = new ValidatableProperty<UnitsNet.Length>(() => Model.WkMaxRight,
														  () => validateSigmaZones
                                                              && _calculationParameters.ProjectType == ProjectType.DetailedDesign
                                                              && _calculationParameters.SectionType == WallSectionType.Rectangular);
			WkMaxRight.Validations.Add(new LengthGreaterOrEqualToZeroValidationRule());

			#endregion

			#region Level

			// Level is active for every project and section type as long as the zone flag is set.
			Level = new ValidatableProperty<UnitsNet.Length>(() => Model.Level,
												   () => validateSigmaZones);
			// Level gets only a presence check. No sign or range rule applies, so a negative level
			// passes.
			Level.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"),
																					  LocalizationProvider.Get("Level")),
														() => validateSigmaZones));

			#endregion

		}

        #endregion
    }
}
