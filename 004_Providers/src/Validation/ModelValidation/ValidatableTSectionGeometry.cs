/*
 * Validates the four dimensions of a T-section: Bw, Bt, H and Ht. Each is active only when the
 * calculation parameters give a TSection section type, and each must be present and strictly
 * greater than zero. The optional isToCheck delegate goes straight to the base model. Each
 * dimension is checked on its own, and no rule here relates Ht to H.
 */
using ScageBusinessLibrary.CalcParameters;

using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;

namespace Providers.Validation.ModelValidation
{
	public class ValidatableTSectionGeometry : ValidatableModel<ITSectionGeometry>, IValidatableTSectionGeometry
	{
		#region Properties

        /// <summary>
        /// Read by each activation lambda, so changing the section type switches all four checks on
        /// or off together.
        /// </summary>
        private readonly ICalculationParameters _calculationParameters;

        public IValidatableProperty<UnitsNet.Length> Bw { get; }
        public IValidatableProperty<UnitsNet.Length> Bt { get; }
        public IValidatableProperty<UnitsNet.Length> H { get; }
        public IValidatableProperty<UnitsNet.Length> Ht { get; }
        #endregion

        #region Constructor

        public ValidatableTSectionGeometry(ICalculationParameters calculationParameters,
                                           ITSectionGeometry model,
                                           System.Func<bool> isToCheck = null) : base(model, isToCheck)
		{
            _calculationParameters = calculationParameters;

            #region Bw

            Bw = new ValidatableProperty<UnitsNet.Length>(() => Model.Bw,
                                                          () => _calculationParameters.SectionType == WallSectionType.TSection);
			Bw.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"),
																		   "Bw"),
													   () => true));
			// Strictly positive: a zero width fails, as it does for Bt, H and Ht below.
			Bw.Validations.Add(new LengthGreaterThanZeroValidationRule());

			#endregion

			#region Bt

			Bt = new ValidatableProperty<UnitsNet.Length>(() => Model.Bt,
														  () => _calculationParameters.SectionType == WallSectionType.TSection);
			Bt.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"),
																		   "Bt"),
													   () => true));
			Bt.Validations.Add(new LengthGreaterThanZeroValidationRule());

			#endregion

			#region H

			H = new ValidatableProperty<UnitsNet.Length>(() => Model.H,
														 () => _calculationParameters.SectionType == WallSectionType.TSection);
			H.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"),
																		  "H"),
													  () => true));
			H.Validations.Add(new LengthGreaterThanZeroValidationRule());

			#endregion

			#region Ht

			Ht = new ValidatableProperty<UnitsNet.Length>(() => Model.Ht,
														  () => _calculationParameters.SectionType == WallSectionType.TSection);
			Ht.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"),
																		   "Ht"),
													   () => true));
			Ht.Validations.Add(new LengthGreaterThanZeroValidationRule());

			#endregion

		}

        #endregion
    }
}
