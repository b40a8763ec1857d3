/*
 * Section design input: partial factor sets, polygon geometry, design materials and parameters,
 * two settable offset lengths and a read-only graphics flag.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.KernelInputs;

public interface IDesignRectangularSectionInput
{
    /// <summary>
    /// Keys are typed as System.Enum, so values from different enum types can share one dictionary.
    /// </summary>
    IDictionary<Enum, IPartialFactorSet> PartialFactorsGetter { get; }
    IPolygonSectionGeometry SectionGeometry { get; }
    IDesignMaterials DesignMaterials { get; }
    ISectionCalculationParameters DesignParameters { get; set; }

    Length DistanceBetweenCdgAndMiddleLevel { get; set; }
    Length DistanceBetweenCgdAndBottomLevel { get; set; }
    bool MuLuGraphicsRequested { get; }
}
