/*
 * Settable values for a bending-with-shear check: comparison flags on M and V, MReductionNeeded,
 * Rho, Av, VplRd, the moments MvRd and MVRd, Sf, Uf, Needed and Valid.
 */
namespace ScageBusinessLibrary.SheetPile.Results
{
    public class ResultsBendingShear : IResultsBendingShear
    {
        public bool ComparisonOnM { get; set; }

        public bool ComparisonOnV { get; set; }

        public bool MReductionNeeded { get; set; }

        public double MvRd { get; set; }

        /// <summary>
        /// MvRd and MVRd differ only by letter case and are two separate values.
        /// </summary>
        public double MVRd { get; set; }

        public double Rho { get; set; }

        public bool ShowComparisonOnM { get; set; }
        public double Av { get; set; }
        public double VplRd { get; set; }

        public double Sf { get; set; }
        public double Uf { get; set; }

        public bool Needed { get; set; }

        public bool Valid { get; set; }

        /// <summary>
        /// Stored on its own, not computed from VplRd, so nothing here keeps the two in step.
        /// </summary>
        public double HalfVplRd { get; set; }

        public ResultsBendingShear()
        {
        }
    }
}
