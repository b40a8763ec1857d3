/*
 * Settable values for a buckling check under bending and axial force. Beside Sf, Uf, Needed and
 * Valid, it holds three criterion flags, both sides of criterion 3, Ncr and NcrProduct,
 * QuotientOnN, AlphaCte, LambdaBar, Phi, Xi and several Show flags.
 */
namespace ScageBusinessLibrary.SheetPile.Results
{
    public class ResultsBucklingBendingAxial : IResultsBucklingBendingAxial
    {
        public bool ComparisonOnN { get; set; }
        public bool Criterion1 { get; set; }

        public bool Criterion2 { get; set; }

        public bool Criterion3 { get; set; }

        /// <summary>
        /// Criterion3 is stored separately; it is not worked out from its left and right sides
        /// here.
        /// </summary>
        public double Criterion3LeftSide { get; set; }

        public double Criterion3RightSide { get; set; }

        public double NcrProduct { get; set; }

        public double QuotientOnN { get; set; }

        public bool ShowCriterion2 { get; set; }

        public bool ShowCriterion3 { get; set; }

        public bool ShowCriterion3Full { get; set; }

        public bool ShowCriterion3MEd { get; set; }

        public bool ShowCriterion3NEd { get; set; }

        public double Sf { get; set; }
        public double Uf { get; set; }

        public bool Needed { get; set; }

        public bool Valid { get; set; }
        public double Ncr { get; set; }

        public bool IsNedLessThanNcrRd { get; set; }

        public double AlphaCte { get; set; }

        public double LambdaBar { get; set; }

        public double Phi { get; set; }

        public double Xi { get; set; }

        public ResultsBucklingBendingAxial()
        {
        }
    }
}
