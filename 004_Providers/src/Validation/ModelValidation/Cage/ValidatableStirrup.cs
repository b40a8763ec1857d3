/*
 * Validates a stirrup of a rectangular cage beyond the checks of the foldable steel bar it
 * extends, using the transversal zone it belongs to and the section geometry. A missing position
 * adds an error and stops the extra checks. With a position and a folding, the mandrel, the
 * additional length and the axial width are each checked, and each failure adds its own message
 * naming the stirrup's position code.
 */
using ScageBusinessLibrary.RectangularCage;
using System.Collections.Generic;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.Validation;
using SydeNo.Validation.Rules;

namespace Providers.Validation.ModelValidation.Cage
{
    /// <summary>
    /// Classe d'objet validable de l'étrier.
    /// </summary>
    public class ValidatableStirrup : ValidatableFoldableSteelBar<IStirrupFolding>, IValidatableStirrup
    {
        /// <summary>
        /// Provides the level range used for the mandrel check, from its Ztop down to its lower
        /// transversal level.
        /// </summary>
        private readonly IRectangularTransversalZone _transversalZone;
        /// <summary>
        /// Its Thickness is the upper bound for the stirrup's axial width.
        /// </summary>
        private readonly ScageBusinessLibrary.CalcParameters.IRectangularSectionGeometry _geometry;
        #region Constructeurs & Distructeurs
        /// <summary>
        /// hasEnumSystem goes only to the base; the zone and the geometry are stored for
        /// AdditionalValidation.
        /// </summary>
        public ValidatableStirrup(IStirrup model, IRectangularTransversalZone transversalZone,ScageBusinessLibrary.CalcParameters.IRectangularSectionGeometry geometry,IHasEnumSystem hasEnumSystem) : base(model, hasEnumSystem)
        {
            _transversalZone = transversalZone;
            _geometry = geometry;
        }
        #endregion

        /// <summary>
        /// Views Model as IStirrup to reach its position, folding and width helpers.
        /// </summary>
        private IStirrup Stirrup => Model as IStirrup;

        protected override List<string> AdditionalValidation()
        {
            var errorMessages = base.AdditionalValidation();
            // CheckPosition runs first so that a null position is reported; a null Folding skips
            // the remaining checks without adding a message.
            if (CheckPosition(errorMessages) && Stirrup.Folding!=null)
            {
                // The mandrel must be at least the largest group overall width that Position
                // reports for both sides over the zone's level range.
                if (Stirrup.Folding.Mandrel < Stirrup.Position.GetMaxGroupOverallWidthForBothSide(_transversalZone.Ztop, _transversalZone.GetLowerTransversalLevel()))
                {
                    errorMessages.Add(string.Format(LocalizationProvider.Get("StirrupMandrelTooShort"), Stirrup.PositionCode));
                }

                // The extra width needed when the group bar is doubled must fit within the
                // folding's AdditionalLength.
                if(Stirrup.GetAdditionnalWidthWhenDoubleGroupBar() > Stirrup.Folding.AdditionalLength)
                {
                    errorMessages.Add(string.Format(LocalizationProvider.Get("StirrupAdditionalLengthTooShort"), Stirrup.PositionCode));

                }

                
                // Compares the stirrup's axial width with the section thickness.
                if (Stirrup.GetAxialWidth() > _geometry.Thickness)
                {
                    errorMessages.Add(string.Format(LocalizationProvider.Get("StirrupLengthTooLong"), Stirrup.PositionCode));

                }
            }

            return errorMessages;
        }


        /// <summary>
        /// When Position is null, adds the invalid-position message to the shared list and returns
        /// false; otherwise returns true.
        /// </summary>
        private bool CheckPosition(List<string> errors)
        {
            if (Stirrup.Position == null)
            {
                errors.Add(LocalizationProvider.Get("StirrupPositionInvalid"));
                return false;
            }

            return true;
        }

    }
}
