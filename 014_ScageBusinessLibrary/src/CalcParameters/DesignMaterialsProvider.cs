/*
 * Builds ULS and SLS design materials from one wall material. Both concrete designs come from the
 * same concrete and design parameters, while each steel design takes GammaS and AlphaE from the
 * partial-factor set of its own situation.
 */
using ScageBusinessLibrary.Wall;


namespace ScageBusinessLibrary.CalcParameters
{
    public static class DesignMaterialsProvider
    {
        /// <summary>
        /// The two concrete designs are separate instances built from identical inputs.
        /// </summary>
        public static IDesignMaterials GetDesignMaterials(IWallMaterial wallMaterial, EnumUlsSituation ulsSituation, EnumSlsSituation slsSituation)
        {
            return new DesignMaterials()
            {
                ConcreteDesignUls = new ConcreteDesign(wallMaterial.Concrete, wallMaterial.ConcreteDesignParameters),
                ConcreteDesignSls = new ConcreteDesign(wallMaterial.Concrete, wallMaterial.ConcreteDesignParameters),
                SteelDesignUls = new SteelDesign(wallMaterial.Steel, wallMaterial.PartialFactors[ulsSituation].GammaS, wallMaterial.PartialFactors[ulsSituation].AlphaE),
                SteelDesignSls = new SteelDesign(wallMaterial.Steel, wallMaterial.PartialFactors[slsSituation].GammaS, wallMaterial.PartialFactors[slsSituation].AlphaE)
            };
        }
    }
}
