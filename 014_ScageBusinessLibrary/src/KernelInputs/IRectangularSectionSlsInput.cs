/*
 * Read-only SLS input for a rectangular section: steel sections, design parameters, geometry,
 * concrete and steel design, and the bending sign.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.KernelInputs;

public interface IRectangularSectionSlsInput
{   
    ISteelSectionsSet SteelSectionsSet { get; }
    ISectionCalculationParameters DesignParameters { get; }
    IRectangularSectionGeometry RectangularSection { get; }
    IConcreteDesign ConcreteDesign { get; }
    ISteelDesign SteelDesign { get; }
    EnumBendingSign BendingSign { get; }
}
