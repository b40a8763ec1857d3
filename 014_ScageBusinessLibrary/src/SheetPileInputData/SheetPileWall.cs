/*
 * Groups the sheet pile wall inputs into one object: geometry, partial and reduction factors,
 * corrosion, actions and checks. The constructor stores each argument as given, with no copying or
 * null checks, and every part stays replaceable through its setter.
 */
namespace ScageBusinessLibrary.SheetPileInputData
{
    public class SheetPileWall
    {
        #region Public Properties
        public SheetPileGeometry SheetPileGeometry { get; set; }
        public SheetPilePartialFactors PartialFactors { get; set; }

        public SheetPileReductionFactors ReductionFactors { get; set; }

        public SheetPileCorrosion Corrosion { get; set; }

        public SheetPileActions SheetPileActions { get; set; }

        public SheetPileChecks SheetPileChecks { get; set; }

        #endregion

        #region Constructors
        public SheetPileWall(SheetPileGeometry geometry, SheetPilePartialFactors partialFactors, SheetPileReductionFactors reductionFactors, SheetPileCorrosion corrosion, SheetPileActions actions, SheetPileChecks sheetPileChecks)
        {
            this.SheetPileGeometry = geometry;
            this.PartialFactors = partialFactors;
            this.ReductionFactors = reductionFactors;
            this.Corrosion = corrosion;
            this.SheetPileActions = actions;
            this.SheetPileChecks = sheetPileChecks;

        }
        #endregion
    }
}
