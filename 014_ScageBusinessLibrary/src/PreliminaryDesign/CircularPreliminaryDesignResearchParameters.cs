/*
 * Adds longitudinal steel ratio bounds and a minimum transversal ratio with its type to the shared
 * circular search settings. All three ratios start as NaN.
 */
using ScageBusinessLibrary.Results.Circular;
using UnitsNet;

namespace ScageBusinessLibrary.PreliminaryDesign
{
    public class CircularPreliminaryDesignResearchParameters : AbstractCircularPreliminaryDesignResearchParameters, ICircularPreliminaryDesignResearchParameters, IAbstractCircularPreliminaryDesignResearchParameters
    {
        public double LongitudinalRatioSteelMax { get; set; } = double.NaN;

        public double LongitudinalRatioSteelMin { get; set; } = double.NaN;

        public EnumSteelRatioType MinimumTransversalSteelRatioType { get; set; }

        public double TransversalRatioMin { get; set; } = double.NaN;
    }
}
