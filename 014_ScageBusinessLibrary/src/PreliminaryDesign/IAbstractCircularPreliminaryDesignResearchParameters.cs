/*
 * Base research parameters, inherited by both the preliminary design and the interaction diagram
 * parameter contracts. They hold candidate diameters, a count of steel ratio values, a steel
 * distance from the edge, an allowed Sls steel stress, and the maximum and minimum longitudinal
 * ratio types.
 */
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.PreliminaryDesign
{
    public interface IAbstractCircularPreliminaryDesignResearchParameters
    {
        List<IDiameter> DiameterItems { get; set; }


        int RatioSteelNumberOfValues { get; set; }

        Length SteelPositionFromEdge { get; set; }


        Pressure SteelSlsAllowedStress { get; set; }


        EnumSteelRatioType MaximumLongitudinalSteelRatioType { get; set; }

        EnumSteelRatioType MinimumLongitudinalSteelRatioType { get; set; }
    }
}
