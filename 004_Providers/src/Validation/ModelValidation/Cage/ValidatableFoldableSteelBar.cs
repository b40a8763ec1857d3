/*
 * Base validator for steel bars that carry a folding, adding a bar-folding compatibility check to
 * the generic model validation. Derived validators, such as the cross-tie one, call this
 * AdditionalValidation through base and append their own errors to the same list. The unit system
 * supplied at construction decides how mandrel sizes appear in the error message.
 */
using ScageBusinessLibrary.SharedCage;
using System.Collections.Generic;
using SydeNo.Localisation;
using SydeNo.Validation;
using Providers.DataFormater;
using UnitsNet;
using UnitsNet.Units;
using SydeNo.ModelUtils;

namespace Providers.Validation.ModelValidation.Cage
{
    public class ValidatableFoldableSteelBar<T> : ValidatableModel<IFoldableSteelBar<T>> , IValidatableFoldableSteelBar<T> where T : IFolding
    {
        private readonly IHasEnumSystem _hasEnumSystem;

        public ValidatableFoldableSteelBar(IFoldableSteelBar<T> model, IHasEnumSystem hasEnumSystem) : base(model)
        {
            _hasEnumSystem = hasEnumSystem;
        }

        protected override List<string> AdditionalValidation()
        {
            List<string> errors = base.AdditionalValidation();
            CheckFoldableObjectCompatibility(errors);
            return errors;
        }

        /// <summary>
        /// The message arguments are, in order: folding name, folding mandrel, bar name and bar
        /// minimal mandrel. Each length is formatted as a millimetre length for the current unit
        /// system and followed by its unit label.
        /// </summary>
        private void CheckFoldableObjectCompatibility(List<string> errors)
        {
            // A missing folding adds one error and skips the compatibility test; when the bar type
            // is null, the test is skipped and no error is added.
            if (Model.Folding == null)
                errors.Add(LocalizationProvider.Get("NofoldingCompatible"));
            else if (Model.BarType != null && !Model.BarType.IsFoldingCompatible(Model.Folding))
                errors.Add(string.Format(LocalizationProvider.Get("BarAndFoldingNotCompatible"),
                    Model.Folding.Name, DataFormatter.Formater(Model.Folding.Mandrel, EnumDataFormat.MilimeterLength).Get(_hasEnumSystem.UnitSystem) + " " + MilimeterLengthDataFormater.GetUnit(_hasEnumSystem.UnitSystem),
                    Model.BarType.Name, DataFormatter.Formater(Model.BarType.MinimalMandrel, EnumDataFormat.MilimeterLength).Get(_hasEnumSystem.UnitSystem) + " " + MilimeterLengthDataFormater.GetUnit(_hasEnumSystem.UnitSystem)));
        }
    }
}
