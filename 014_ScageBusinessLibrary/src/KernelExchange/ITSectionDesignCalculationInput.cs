/*
 * Same shape as the rectangular design input, except that it uses T-section geometry and has no
 * envelope.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.KernelExchange;

public interface ITSectionDesignCalculationInput
{   
    bool DefaultCalculation { get; set; }
    IWallMaterial WallMaterial { get; set; }
    ITSectionGeometry Geometry { get; set; }
    List<ISectionCalculationParameters> DesignParameters { get; set; }
}
