/*
 * Bundles a default-calculation flag, wall material, rectangular geometry, a list of section
 * calculation parameters and an envelope for rectangular design.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.KernelExchange;

public interface IRectangularDesignCalculationInput
{   
    bool DefaultCalculation { get; set; }
    IWallMaterial WallMaterial { get; set; }
    IRectangularSectionGeometry Geometry { get; set; }
    List<ISectionCalculationParameters> DesignParameters { get; set; }
    IEnvelope Envelope { get; set; }
}
