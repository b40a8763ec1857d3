/*
 * Declares the wall section kinds and section geometry contracts. T-section geometry extends
 * polygon geometry with four settable lengths and two read-only offsets measured from the bottom
 * and the middle of the section.
 */
using SydeNo.ModelUtils;

namespace ScageBusinessLibrary.CalcParameters;

public enum WallSectionType
{
    Rectangular,
    Circular,
    TSection,
    SheetPile
}

public interface ISectionGeometry
{
    WallSectionType GetSectionType();
}

public interface ITSectionGeometry : IPolygonSectionGeometry
{
    Length Bw { get; set; }
    Length Bt { get; set; }
    
    Length H { get; set; }
    Length Ht { get; set; }
    
    Length YcdgFromBottomOfSection { get; }
    Length YcgdFromMiddleOfSection { get; }
}
