/*
 * Bundles the wall material, circular section geometry and circular design parameters into one
 * input for circular design.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.KernelExchange;

public interface ICircularDesignCalculationInput
{
    IWallMaterial WallMaterial { get; set; }
    ICircularSectionGeometry Geometry { get; set; }
    ICircularDesignParameters CircularDesignParameter { get; set; }
}
