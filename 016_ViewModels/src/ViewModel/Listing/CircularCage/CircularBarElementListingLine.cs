/*
 * Builds one listing row for the bars of a single bar type within a circular cage's longitudinal
 * bar. The amount counts that type's bar items, and the length is the span between the top and
 * bottom levels. Total length and mass scale that length by the amount. Apart from Number, every
 * property is recomputed on each read and formatted in the unit system given at construction. A
 * missing bar type shows a dash for type, name and diameter, and the mandrel column is always a
 * dash.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Providers.DataFormater;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.SharedCage;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using UnitsNet;

namespace ViewModels.ViewModel.Listing.CircularCage
{
    /// <summary>
    /// ViewModel representant la ligne de longitudinale pour une cage circulaire.
    /// </summary>
    public class CircularBarElementListingLine : IElementListingLine
    {
        private readonly ICircularLongitudinalBar _longitudinalBar;
        private readonly EnumUnitSystem _unitSystem;
        private readonly IBarType _barType;

        /// <summary>
        /// Initialise une nouvelle instance de <see cref="CircularBarElementListingLine"/>.
        /// </summary>
        /// <param name="longitudinalBar">Longitudinale correspondante.</param>
        /// <param name="barType">Type de barre</param>
        /// <param name="number">Numero.</param>
        /// <param name="unitSystem">Systeme d’unites.</param>
        public CircularBarElementListingLine(ICircularLongitudinalBar longitudinalBar,
            IBarType barType,
            string number,
            EnumUnitSystem unitSystem)
        {
            Number = number;
            _unitSystem = unitSystem;
            _longitudinalBar = longitudinalBar;
            _barType = barType;
        }

        public string Number { get; }

        public string Type => _barType?.Type ?? "–";

        public string Name => _barType?.Name ?? "–";

        public string ElementType => LocalizationProvider.Get("Bar");

        public string Diameter => _barType?.NominalDiameter.Formater(EnumDataFormat.MilimeterLength).Get(_unitSystem) ?? "–";


        /// <summary>
        /// Matches on bar type name, so a longitudinal bar that mixes types yields a separate count
        /// per type; a null items list gives 0.
        /// </summary>
        private int AmountValue => _longitudinalBar.BarItems?.Count(x => x.BarType.Name == _barType.Name) ?? 0;

        public string Amount => AmountValue.ToString() ?? "-";

        /// <summary>
        /// Every bar in the row gets the same length, e.g. a Ztop of 12 m and a Zbottom of 0.5 m
        /// give 11.5 m.
        /// </summary>
        private Length LengthValue => _longitudinalBar.Ztop - _longitudinalBar.Zbottom;

        public string Length => LengthValue.Formater(EnumDataFormat.MeterLength).Get(_unitSystem);

        public string TotalLength => (LengthValue * AmountValue).Formater(EnumDataFormat.MeterLength).Get(_unitSystem);

        /// <summary>
        /// Linear mass times amount times length in meters, so 8 bars of 11.5 m give 92 times the
        /// linear mass, shown with at most one decimal.
        /// </summary>
        public string TotalMass => (_barType.LinearMass * AmountValue * (LengthValue).Meters).Formater(EnumDataFormat.KilogramMass).Get(_unitSystem, "{0:0.#}");

        public ObservableCollection<string> Dimensions => new()
        {
            LocalizationProvider.Get("Length") + " = " + Length,
        };

        public string Mandrel => "–";
    }
}
