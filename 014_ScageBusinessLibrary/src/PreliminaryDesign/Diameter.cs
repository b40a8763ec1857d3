using UnitsNet;

namespace ScageBusinessLibrary.PreliminaryDesign
{
    public class Diameter : IDiameter
    {
        /// <summary>
        /// Zero marks a diameter that has not been entered (UnitsNet 5 takes no NaN).
        /// </summary>
        public Length Value { get; set; } = Length.Zero;
    }
}
