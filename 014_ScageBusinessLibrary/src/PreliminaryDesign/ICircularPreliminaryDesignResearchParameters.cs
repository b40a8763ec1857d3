/*
 * Preliminary design parameters: numeric maximum and minimum longitudinal ratios, plus a
 * transversal minimum with its own ratio type.
 */
using UnitsNet;

namespace ScageBusinessLibrary.PreliminaryDesign
{
    public interface ICircularPreliminaryDesignResearchParameters : IAbstractCircularPreliminaryDesignResearchParameters
    {
        double LongitudinalRatioSteelMax { get; set; }

        double LongitudinalRatioSteelMin { get; set; }


        EnumSteelRatioType MinimumTransversalSteelRatioType { get; set; }

        double TransversalRatioMin { get; set; }
    }
}
