/*
 * A fixed density of 7850 kg/m³, built anew on each read, and a shared double tolerance.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Shared
{
    public static class Constants
    {
        public static Density Density
        {
            get { return Density.FromKilogramsPerCubicMeter(7850); }
        }

        public static double ToleranceDouble = 1E-12;
    }
}
