/*
 * Builds, for one predefined name, two separate CoefficientsPartiels instances, a KRea one and an
 * AMRetain one, which UpdateCoefficientsPartielsNameFromPredefined chooses between by program.
 */
using static QuaviFen.DonneesInitiales.CoefPartiels.ProgramCoefficientsPartiels;

namespace QuaviFen.DonneesInitiales.CoefPartiels
{
    public class CoefficientsPartielsDefaultValues
    {

        public CoefficientsPartiels KReaCoefficientsPartiels { get; set; }

        public CoefficientsPartiels AMRetainCoefficientsPartiels { get; set; }
        public CoefficientsPartielsDefaultValues(EnumCoefficientsPartiels  coefficientsPartielsName)
        {
            
            KReaCoefficientsPartiels = new CoefficientsPartiels(coefficientsPartielsName);
            AMRetainCoefficientsPartiels = new CoefficientsPartiels(coefficientsPartielsName);

  
        }

    }
}
