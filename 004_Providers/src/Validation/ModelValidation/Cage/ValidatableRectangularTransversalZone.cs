/*
 * Wraps a rectangular transversal zone so its top level, spacing and bar collections can be
 * validated. The constructor attaches rules to Ztop and Spacing. It also builds one validatable
 * wrapper for each overlapping hoop, hoop, cross tie and stirrup of the model, and hands them the
 * project infos; the cross ties and stirrups also get the zone and the section geometry.
 * AdditionalValidation checks the zone against the other zones of the same cage. It finds the
 * nearest zone whose top is at or above this one's and reports an error when the gap measured from
 * that zone's last transversal level is below the cage's minimal distance.
 */
using Common;
using ScageBusinessLibrary;
using System;
using System.Collections.Generic;
using System.Linq;

using ScageBusinessLibrary.RectangularCage;

using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using System.Diagnostics.CodeAnalysis;
using UnitsNet;
using UnitsNet.Units;
using Providers.DataFormater;
using System.Linq.Expressions;

namespace Providers.Validation.ModelValidation.Cage
{
    /// <summary>
    /// Classe d'objet validable de la zone transversale.
    /// </summary>
    public class ValidatableRectangularTransversalZone : ValidatableModel<IRectangularTransversalZone>, IValidatableRectangularTransversalZone
    {
        /// <summary>
        /// Passed to every child wrapper, and supplies the unit system used to format the minimal
        /// distance in the too-close message.
        /// </summary>
        private readonly ScageBusinessLibrary.Options.IProjectInfos _projectInfos;
        /// <summary>
        /// Passed only to the cross tie and stirrup wrappers.
        /// </summary>
        private readonly ScageBusinessLibrary.CalcParameters.IRectangularSectionGeometry _geometry;
        #region Propriétés

        /// <summary>
        /// Ztop
        /// </summary>
        public IValidatableProperty<UnitsNet.Length> Ztop { get; }

        /// <summary>
        /// Spacing
        /// </summary>
        public IValidatableProperty<UnitsNet.Length> Spacing { get; }

        /// <summary>
        /// Overlapping hoops
        /// </summary>
        public List<IValidatableFoldableSteelBar<IHoopFolding>> OverlappingHoops { get; private set; }

        /// <summary>
        /// Hoops
        /// </summary>
        public List<IValidatableFoldableSteelBar<IHoopFolding>> Hoops { get; private set; }

        /// <summary>
        /// Transverse reinforcements
        /// </summary>
        public List<IValidatableCrossTie> CrossTies { get; private set; }

        /// <summary>
        /// Stirrups
        /// </summary>
        public List<IValidatableStirrup> Stirrups { get; private set; }
        #endregion
        #region Constructeurs & Déstructeurs
        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="model">Modèle de zone transversale.</param>
        public ValidatableRectangularTransversalZone(IRectangularTransversalZone model,ScageBusinessLibrary.Options.IProjectInfos projectInfos,ScageBusinessLibrary.CalcParameters.IRectangularSectionGeometry geometry) : base(model)
        {

            _projectInfos = projectInfos;
            _geometry = geometry;
            // The property reads Model.Ztop through a lambda, so the rules see the model's current
            // value. Each message is built in a lambda, so its localised text is formatted only
            // when invoked.
            Ztop = new ValidatableProperty<Length>(() => Model.Ztop);
            Ztop.Validations.Add(new LengthMandatoryRule(() =>
                string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "z" + LocalizationProvider.Get("Top")), () =>
                true));
            // Ztop is bounded by the parent element: below its Ztop and above its Zbottom. The two
            // rules get opposite boolean flags.
            Ztop.Validations.Add(new LengthIsBelowValueRule(() => Model.ParentCageElement.Ztop
                   ,true, errorMessage: () => string.Format(LocalizationProvider.Get("ShouldBeBelowErrorMessage"), "z" + LocalizationProvider.Get("Top"), LocalizationProvider.Get("ElementZtop"))));
            Ztop.Validations.Add(new LengthIsAboveValueRule(() => Model.ParentCageElement.Zbottom
                  ,false, errorMessage: () => string.Format(LocalizationProvider.Get("ShouldBeAboveErrorMessage"), "z" + LocalizationProvider.Get("Top"), LocalizationProvider.Get("ElementZbottom"))));

            Spacing = new ValidatableProperty<Length>(() => Model.Spacing);
            Spacing.Validations.Add(new LengthMandatoryRule(() =>
                     string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("Spacing")), () =>
                     true));
            // Spacing is mandatory, not negative, and checked against the cage's minimal distance
            // between transversal zone levels.
            Spacing.Validations.Add(new LengthGreaterOrEqualToZeroValidationRule());
            Spacing.Validations.Add(new LengthIsAboveValueRule(() => Model.ParentRectangularCage.CageProperties.MinimalDistanceBetweenTransversalZoneLevels, 
                true, errorMessage: () => string.Format(LocalizationProvider.Get("ShouldBeAboveErrorMessage"), LocalizationProvider.Get("Spacing"), LocalizationProvider.Get("MinimalDistanceBetweenZone"))));



            // The four child lists are filled once here from the model's item collections, so
            // items added to the model later have no wrapper until a new instance is built.
            OverlappingHoops = new List<IValidatableFoldableSteelBar<IHoopFolding>>();
            foreach (var i in Model.OverlappingHoopItems)
            {
                OverlappingHoops.Add(new ValidatableFoldableSteelBar<IHoopFolding>(i,_projectInfos));
            }

            Hoops = new List<IValidatableFoldableSteelBar<IHoopFolding>>();
            foreach (var i in Model.HoopItems)
            {
                Hoops.Add(new ValidatableFoldableSteelBar<IHoopFolding>(i, _projectInfos));
            }

            CrossTies = new List<IValidatableCrossTie>();
            foreach (var i in Model.CrossTieItems)
            {
                CrossTies.Add(new ValidatableCrossTie(i, Model,_geometry,_projectInfos));
            }

            Stirrups = new List<IValidatableStirrup>();
            foreach (var i in Model.StirrupItems)
            {
                Stirrups.Add(new ValidatableStirrup(i, Model, _geometry, _projectInfos));
            }

        }


        protected override List<string> AdditionalValidation()
        {
            List<string> errorMessages = base.AdditionalValidation();


            // Gathers the zones of every element of the parent cage, not only those of this zone's
            // element.
            List<IRectangularTransversalZone> zones= new List<IRectangularTransversalZone>();
            foreach(IRectangularCageElement el in Model.ParentRectangularCage.CageElementItems)
            {
                zones.AddRange(el.GetTransversalZoneItems());
            }

            // Removes this zone so it is not compared with itself; another zone with the same Ztop
            // stays and can be selected.
            zones.Remove(Model);

            // Keeps only the zones whose Ztop is at or above this zone's top.
            zones.RemoveAll(n => n.Ztop < Model.Ztop);

            if(zones.Count > 0) { 
                // After the descending sort the last entry is the lowest remaining zone, which is
                // the nearest one at or above this zone. For example, remaining tops of 3.0, 2.5
                // and 2.0 m select the 2.0 m zone.
                List<IRectangularTransversalZone> oZones = zones.OrderByDescending(n => n.Ztop.Meters).ToList();
                List<Length> levels = oZones[oZones.Count - 1].GetTransversalLevels();

                // If the selected zone has no transversal levels, the check ends with the messages
                // gathered so far.
                if(levels.Count == 0)
                {
                    return errorMessages;
                }

                // Worked example: a last level of 1.20 m, this Ztop of 1.00 m and a Spacing of
                // 0.15 m give 0.35 m, or 350 mm. With a minimal distance of 400 mm the error is
                // added. Both sides are rounded to whole millimetres before they are compared.
                if(Math.Round((levels[levels.Count - 1] - Model.Ztop + Model.Spacing).Millimeters) < Math.Round(Model.ParentRectangularCage.CageProperties.MinimalDistanceBetweenTransversalZoneLevels.Millimeters))
                {
                    // The message shows the minimal distance formatted in the project's unit
                    // system, followed by its unit.
                    errorMessages.Add(string.Format(LocalizationProvider.Get("ZoneTooCloseFromPreviousZone"), DataFormatter.Formater<Length>(Model.ParentRectangularCage.CageProperties.MinimalDistanceBetweenTransversalZoneLevels, EnumDataFormat.MeterLength).Get(_projectInfos.UnitSystem) +" "+ MeterLengthDataFormater.GetUnit(_projectInfos.UnitSystem)));
                }

            }

            return errorMessages;
        }
        #endregion

    }
}
