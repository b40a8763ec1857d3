/*
 * Data holder that groups an optional longitudinal reinforcement set with a list of circular
 * transversal zones; both properties stay null until assigned.
 */
using System.Collections.Generic;

namespace ScageBusinessLibrary.CircularCage
{
    public class AvailableCircularReinforcement: IAvailableCircularReinforcement
    {
        public IAvailableCircularLongitudinalReinforcement? AvailableCircularLongitudinalReinforcement { get; set; }

        public List<ICircularTransversalZone>? CircularTransversalZone { get; set; }
    }
}
