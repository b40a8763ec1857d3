/*
 * Builds the validation wrappers for a wall material's concrete and steel parts in its
 * constructor. The concrete wrapper gets the concrete design parameters plus the whole material.
 * The steel wrapper gets the steel and the standard annex, which sets the label used for its
 * strain ratio.
 */
using Providers.Validation.ModelValidation;

using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;

using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;

namespace Providers.Validation.ModelValidation
{
	public class ValidatableWallMaterial : ValidatableModel<IWallMaterial>,
		IValidatableWallMaterial,
		IValidatableModel<IWallMaterial>
	{
		public IValidatableConcreteDesign ConcreteDesign { get; private set; }

		public IValidatableSteelDesign SteelDesign { get; private set; }

		public ValidatableWallMaterial(IWallMaterial model) : base(model)
		{
			ConcreteDesign = new ValidatableConcreteDesign(Model.ConcreteDesignParameters, model);
			// The annex is read once, here, so the steel error label is fixed when the wrapper is
			// built.
			SteelDesign = new ValidatableSteelDesign(Model.Steel, Model.StandardAnnex);
		}
	}
}
