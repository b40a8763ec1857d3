/*
 * Settable values for a check that combines bending, shear and axial force: FyRed and its
 * FyReductionNeeded flag, McRdRed, MNRdRed, NplRdRed, Rho, K1, K2, InitialCheckOnN, and the usual
 * Sf, Uf, Needed and Valid.
 */
namespace ScageBusinessLibrary.SheetPile.Results
{
    public class ResultsBendingShearAxial : IResultsBendingShearAxial
    {
        public double FyRed { get; set; }

        public bool FyReductionNeeded { get; set; }

        public double McRdRed { get; set; }

        public double MNRdRed { get; set; }

        public double NplRdRed { get; set; }

        public double Rho { get; set; }

        /// <summary>
        /// ShowLine1 to ShowLine4 and ShowThisCheck are independent booleans with no link to the
        /// numeric values.
        /// </summary>
        public bool ShowLine1 { get; set; }

        public bool ShowLine2 { get; set; }

        public bool ShowLine3 { get; set; }

        public bool ShowLine4 { get; set; }

        public bool ShowThisCheck { get; set; }

        public double Sf { get; set; }
        public double Uf { get; set; }

        public bool Needed { get; set; }

        public bool Valid { get; set; }
        public double K1 { get; set; }

        public bool InitialCheckOnN { get; set; }

        public double K2 { get; set; }

        public ResultsBendingShearAxial()
        {
        }
    }
}
