/*
 * Settable values for a combined bending and axial check: three criterion flags, K1, NplRd,
 * K1NplRd, K2, MNRd, ShowComparisonOnM, Sf, Uf, Needed and Valid. No value is derived from another
 * here, so K1NplRd holds whatever was assigned.
 */
namespace ScageBusinessLibrary.SheetPile.Results
{
    public class ResultsBendingAxial : IResultsBendingAxial
    {
        public bool Criterion1 { get; set; }

        public bool Criterion2 { get; set; }

        public bool Criterion3 { get; set; }

        public double K1 { get; set; }

        public double NplRd { get; set; }

        public double K1NplRd { get; set; }

        public double K2 { get; set; }

        public double MNRd { get; set; }

        public bool ShowComparisonOnM { get; set; }
        public double Sf { get; set; }
        public double Uf { get; set; }

        public bool Needed { get; set; }

        public bool Valid { get; set; }

        public ResultsBendingAxial()
        {
        }
    }
}
