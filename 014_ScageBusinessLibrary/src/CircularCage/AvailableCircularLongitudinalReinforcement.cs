/*
 * Plain data holder that pairs a list of circular longitudinal bars with nested lists of section
 * ratios; both stay null until set.
 */
using System.Collections.Generic;

namespace ScageBusinessLibrary.CircularCage
{
    public class AvailableCircularLongitudinalReinforcement : IAvailableCircularLongitudinalReinforcement
    {
        public List<ICircularLongitudinalBar>? CircularLongitudinalBars { get; set; }
        public List<List<double>>? AvailableSectionRatio { get; set; }
    }
}
