/*
 * Calculate maps Length keys to Area values; GetAvailableSection returns the Area at one level.
 */
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.RectangularCage
{
    public interface IRectangularLongitudinalBarDesign
    {
        Dictionary<Length, Area> Calculate();

        Area GetAvailableSection(Length atZ);
    }
}
