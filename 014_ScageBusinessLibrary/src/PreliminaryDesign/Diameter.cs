using UnitsNet;

namespace ScageBusinessLibrary.PreliminaryDesign
{
    public class Diameter : IDiameter
    {
        /// <summary>
        /// NaN marks a diameter that has not been entered.
        /// </summary>
        public Length Value { get; set; } = Length.FromMeters(double.NaN);
    }
}
