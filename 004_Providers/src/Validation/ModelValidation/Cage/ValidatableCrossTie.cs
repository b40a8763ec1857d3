/*
 * Validates a cross-tie bar on top of the generic foldable-bar checks, using the transversal zone
 * and section geometry given at construction. AdditionalValidation first collects the base errors
 * and then requires a position. Only when a position exists and a folding is set does it compare
 * the folding's mandrel and additional length, and the tie's axial width, against values derived
 * from the position, the zone levels and the section thickness. Each failure adds a localized
 * message that names the position code.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.RectangularCage;
using System.Collections.Generic;
using SydeNo.Validation;
using UnitsNet;
using ScageBusinessLibrary.SharedCage;
using SydeNo.Localisation;
using Providers.DataFormater;
using SydeNo.ModelUtils;

namespace Providers.Validation.ModelValidation.Cage
{
    public class ValidatableCrossTie : ValidatableFoldableSteelBar<ICrossTieFolding>, IValidatableCrossTie
    {
        private readonly IRectangularTransversalZone _transversalZone;
        private readonly IRectangularSectionGeometry _geometry;

        public ValidatableCrossTie(ICrossTie model, IRectangularTransversalZone transversalZone, IRectangularSectionGeometry geometry, IHasEnumSystem hasEnumSystem) : base(model, hasEnumSystem)
        {
            _transversalZone = transversalZone;
            _geometry = geometry;
        }

        /// <summary>
        /// Recovers the cross-tie interface from the base model, which the constructor received as
        /// an ICrossTie.
        /// </summary>
        private ICrossTie CrossTie => Model as ICrossTie;

        protected override List<string> AdditionalValidation()
        {
            List<string> errors = base.AdditionalValidation();
            // CheckPosition runs first, so a missing position is reported even when there is no
            // folding, and the short-circuit stops the position-based checks from running on a
            // null position.
            if (CheckPosition(errors) && CrossTie.Folding is not null)
            {
                // The mandrel must reach the widest group width on both sides between Ztop and the
                // zone's lower transversal level; an equal value passes.
                if (CrossTie.Folding.Mandrel < CrossTie.Position.GetMaxGroupOverallWidthForBothSide(_transversalZone.Ztop, _transversalZone.GetLowerTransversalLevel()))
                    errors.Add(string.Format(LocalizationProvider.Get("CrossTieMandrelTooShort"), CrossTie.PositionCode));
                if (CrossTie.GetAdditionnalWidthWhenDoubleGroupBar() > CrossTie.Folding.AdditionalLength)
                    errors.Add(string.Format(LocalizationProvider.Get("CrossTieAdditionalLengthTooShort"), CrossTie.PositionCode));
                // An axial width equal to the section thickness passes; only a strictly greater
                // width is an error.
                if (CrossTie.GetAxialWidth() > _geometry.Thickness)
                    errors.Add(string.Format(LocalizationProvider.Get("CrossTieLengthTooLong"), CrossTie.PositionCode));
            }
            return errors;
        }

        private bool CheckPosition(List<string> errors)
        {
            if (CrossTie.Position is null)
            {
                errors.Add(LocalizationProvider.Get("CrossTiePositionInvalid"));
                return false;
            }
            return true;
        }
    }
}
