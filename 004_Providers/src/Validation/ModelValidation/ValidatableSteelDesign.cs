/*
 * Validates the steel properties of a wall material. Fyk and Es must be present and non-negative.
 * The ratio εud/εuk must be present, non-negative and below 1, and its name in the error messages
 * depends on the standard annex passed in. No activation condition is given to any of the three
 * properties.
 */
using ScageBusinessLibrary.Wall;
using ScageBusinessLibrary.Shared;

using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;

namespace Providers.Validation.ModelValidation
{
	public class ValidatableSteelDesign : ValidatableModel<ISteel>, IValidatableSteelDesign
	{
		#region Properties

		public IValidatableProperty<UnitsNet.Pressure> Fyk { get; }
		public IValidatableProperty<UnitsNet.Pressure> Es { get; }
		public IValidatableProperty<double> EpsilonUdEpsilonUk { get; }

		#endregion

		#region Constructor

		public ValidatableSteelDesign(ISteel model, StandardAnnexEnum standard) : base(model)
		{
			#region Fyk

			// Zero passes the sign rule. Only negative values or a missing value are rejected.
			Fyk = new ValidatableProperty<UnitsNet.Pressure>(() => Model.Fyk);
			Fyk.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"),
																			  "Fyk"),
														  () => true));
			Fyk.Validations.Add(new PressureGreaterOrEqualToZeroValidationRule());

			#endregion

			#region Es

			Es = new ValidatableProperty<UnitsNet.Pressure>(() => Model.Es);
			Es.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"),
																			 "Es"),
														 () => true));
			Es.Validations.Add(new PressureGreaterOrEqualToZeroValidationRule());

			#endregion

			#region EpsilonUdEpsilonUk

			// The ratio is labelled ε ud / ε uk under the Eurocode annex and ε ud / A gt under
			// every other annex.
			var epsilonUdEpsilonUkName = standard == StandardAnnexEnum.Eurocode ? "ε ud / ε uk" : "ε ud / A gt";
			// Example of the three rules on this ratio: 0.9 passes, and -0.1 fails the
			// non-negative rule. The upper bound is a constant 1, and its error message names the
			// annex-dependent label.
			EpsilonUdEpsilonUk = new ValidatableProperty<double>(() => Model.EpsilonUdEpsilonUk);
			EpsilonUdEpsilonUk.Validations.Add(new DoubleMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"),
																						   epsilonUdEpsilonUkName),
																	   () => true));
			EpsilonUdEpsilonUk.Validations.Add(new DoubleGreaterOrEqualToZeroValidationRule());
			EpsilonUdEpsilonUk.Validations.Add(new DoubleIsBelowRule(() => 1, true,
																	 () => string.Format(LocalizationProvider.Get("ShouldBeBelowErrorMessage"),
																						 epsilonUdEpsilonUkName, "1")));

			#endregion
		}

		#endregion
	}
}
