/*
 * Holds the settable values of one bending check: McRd, Sf, Uf, Needed, Valid and Wused; it
 * computes nothing.
 */
namespace ScageBusinessLibrary.SheetPile.Results
{
    public class ResultsBending : IResultsBending
    {
        public double McRd { get; set; }

        public double Sf { get; set; }
        public double Uf { get; set; }

        public bool Needed { get; set; }

        public bool Valid { get; set; }

        public double Wused { get; set; }

        public ResultsBending()
        {
        }

    }
}
