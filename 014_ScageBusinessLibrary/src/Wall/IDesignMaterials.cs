/*
 * Pairs ULS and SLS designs for concrete and for steel, four settable slots.
 */
namespace ScageBusinessLibrary.Wall;

public interface IDesignMaterials
{
    IConcreteDesign ConcreteDesignUls { get; set; }
    IConcreteDesign ConcreteDesignSls { get; set; }
    ISteelDesign SteelDesignUls { get; set; }
    ISteelDesign SteelDesignSls { get; set; }

}
