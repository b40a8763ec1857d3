/*
 * Settable values for a web shear buckling check: ComparisonOnV, FirstComparaison with
 * FirstQuotient, two Show flags, LambdaBar, Fbv and VbRd, plus Sf, Uf, Needed and Valid; no member
 * is computed.
 */
namespace ScageBusinessLibrary.SheetPile.Results
{
    public class ResultsWebShearBuckling : IResultsWebShearBuckling
    {
        public bool ComparisonOnV { get; set; }

        public bool FirstComparaison { get; set; }

        public double FirstQuotient { get; set; }

        public bool ShowComparaisonOnV { get; set; }

        public bool ShowRestOfCheck { get; set; }

        public double Sf { get; set; }
        public double Uf { get; set; }

        public bool Needed { get; set; }

        public bool Valid { get; set; }

        public double LambdaBar { get; set; }

        public double Fbv { get; set; }

        public double VbRd { get; set; }

        public ResultsWebShearBuckling()
        {
        }
    }
}
