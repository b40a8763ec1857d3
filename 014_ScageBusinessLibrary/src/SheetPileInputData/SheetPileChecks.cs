/*
 * Settings for the section checks: a preset section name, series type, steel type and grade name,
 * Fy, a class 3 reduction switch that starts on, and the hydrostatic inputs with FyRd.
 */
using ScageBusinessLibrary.SheetPile;
using UnitsNet;
using UnitsNet.Units;


namespace ScageBusinessLibrary.SheetPileInputData
{
    public class SheetPileChecks
    {
        public string SelectedSheetPileSectionName { get; set; } = "AZ 18-800";
        public DataBaseSerieType SelectedSheetPileTypeId { get; set; }
        public SheetPileSteelType SteelType { get; set; }
        public string SelectedSteelGradeName { get; set; } = string.Empty;
        public Pressure Fy { get; set; } = Pressure.Zero;
        public bool ReduceFyToClass3 { get; set; } = true;

        public bool HydrostaticEffect { get; set; }
        public Pressure FyRd { get; set; } = Pressure.Zero;
        public Length DifferentialHydrostaticPressure { get; set; } = Length.Zero;
        /// <summary>
        /// Starts as NaN, not zero, so any arithmetic with it gives NaN until it is set.
        /// </summary>
        public double HydrostaticReductionFactor { get; set; } = double.NaN;
    }
}
