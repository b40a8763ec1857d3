/*
 * Carries two independent flags, set at construction and changeable afterwards, that mark which
 * sides of a rectangular flexural calculation are to be computed.
 */
namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.Shared
{
    public class RectangularFlexuralCalculationSidesToBeCalculated
    {
        #region CONSTRUCTORS

        /// <summary>
        /// The first argument sets Positive and the second sets Negative.
        /// </summary>
        public RectangularFlexuralCalculationSidesToBeCalculated(bool positiveSideHasToBeCalculated, bool negativeSideHasToBeCalculated)
        {
            Positive = positiveSideHasToBeCalculated;

            Negative = negativeSideHasToBeCalculated;
        }

        #endregion

        #region PROPERTIES

        public bool Positive { get; set; }

        public bool Negative { get; set; }

        #endregion
    }
}
