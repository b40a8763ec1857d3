/*
 * Extends the polygon design parameter checks for a T-shaped section. It adds non-negative rules
 * to the inherited MUls and MSls torques. It also bounds the inherited Dtop and Dbottom distances
 * by dimensions of the T-section geometry passed in.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Wall;

using UnitsNet;

using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;

namespace Providers.Validation.ModelValidation
{
	public class ValidatableTSectionDesignParameters : ValidatablePolygonDesignParameters, IValidatableTSectionDesignParameters
	{
		#region Properties

        private readonly ITSectionGeometry _geometry;

        #endregion
        #region Constructor

        public ValidatableTSectionDesignParameters(ISectionCalculationParameters model,
                                                   ITSectionGeometry geometry) : base(model)
		{
            // Assigned before any rule is added. The bound lambdas read this field when they run,
            // so they always use the current geometry values.
            _geometry = geometry;
            #region MUls

            MUls.Validations.Add(new TorqueGreaterOrEqualToZeroValidationRule());

			#endregion

			#region MSls

			MSls.Validations.Add(new TorqueGreaterOrEqualToZeroValidationRule());

			#endregion

			#region Dtop

			// Example: with Ht = 0.2 m, Dtop must be below 0.2 m.
			Dtop.Validations.Add(new LengthIsBelowValueRule(() => _geometry.Ht, false,
															() => string.Format(LocalizationProvider.Get("ShouldBeLesserErrorMessage"),
																				"d " + LocalizationProvider.Get("Right"), "Ht")));

			#endregion

			#region Dbottom

			// The bound is the part of the height outside Ht. With H = 1.0 m and Ht = 0.2 m,
			// Dbottom must be below 0.8 m.
			Dbottom.Validations.Add(new LengthIsBelowValueRule(() => _geometry.H - _geometry.Ht, false,
															   () => string.Format(LocalizationProvider.Get("ShouldBeLesserErrorMessage"),
																				   "d " + LocalizationProvider.Get("Left"), "H - Ht")));

			#endregion

		}

        #endregion
    }
}
