/*
 * Immutable pair of values, GammaM0 and GammaM1, fixed by the constructor and exposed through
 * get-only properties.
 */
using ScageBusinessLibrary.Options;
using UnitsNet;
using UnitsNet.Units;

namespace ScageBusinessLibrary.SheetPileInputData
{
    public class GammaStandard
    {
        public GammaStandard(double gammaM0, double gammaM1)
        {
            GammaM0 = gammaM0;
            GammaM1 = gammaM1;
        }

        public double GammaM0 { get; }
        public double GammaM1 { get; }
    }
}
