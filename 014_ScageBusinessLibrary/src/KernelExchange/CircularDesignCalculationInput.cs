/*
 * Bundles the wall material, circular section geometry and circular design parameters that travel
 * together as one circular design calculation input.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.KernelExchange
{
    public class CircularDesignCalculationInput : ICircularDesignCalculationInput
    {
        public IWallMaterial WallMaterial { get; set; }

        public ICircularSectionGeometry Geometry { get; set; }

        public ICircularDesignParameters CircularDesignParameter { get; set; }
    }
}
