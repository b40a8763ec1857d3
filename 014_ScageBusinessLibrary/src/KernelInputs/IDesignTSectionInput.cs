/*
 * Mirrors most members of the rectangular design input, but every member is settable and there is
 * no graphics flag.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.KernelInputs;

public interface IDesignTSectionInput
{   
    IDesignMaterials DesignMaterials { get; set; }
    ISectionCalculationParameters DesignParameters { get; set; }
    IDictionary<Enum, IPartialFactorSet> PartialFactorsGetter { get; set; }
    IPolygonSectionGeometry TSection { get; set; }

    Length DistanceBetweenCgdAndBottomLevel { get; set; }
    Length DistanceBetweenCdgAndMiddleLevel { get; set; }
}
