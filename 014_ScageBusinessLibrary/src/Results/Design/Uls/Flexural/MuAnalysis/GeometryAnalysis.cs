/*
 * Derives section geometry for one bending sign from the two steel covers and the wall thickness.
 * BottomSteelPositionFromTop is the thickness minus Dtop for negative bending, and minus Dbottom
 * otherwise. TopSteelPositionFromTop returns the other cover. DeltaPrime divides that other cover
 * by BottomSteelPositionFromTop, and UnitsNet turns the length-over-length division into a plain
 * double.
 */
using System;
using UnitsNet;
using ScageBusinessLibrary.Wall;
using ScageBusinessLibrary.Loads;


namespace ScageBusinessLibrary.Results.Design.Uls.Flexural.MuAnalysis;
[Serializable]
public class GeometryAnalysis : IGeometryAnalysis
{
    private readonly ISteelPositions _steelPositions;
    private readonly Length _thickness;
    private readonly EnumBendingSign _bendingSign;

    public GeometryAnalysis(ISteelPositions steelPositions, Length thickness, EnumBendingSign enumBendingSign)
    {
        _steelPositions = steelPositions;
        _thickness = thickness;
        _bendingSign = enumBendingSign;
    }

    /// <summary>
    /// Example, positive bending with thickness 0.30 m, Dtop 0.05 m and Dbottom 0.04 m: depth 0.30
    /// − 0.04 = 0.26 m, so DeltaPrime = 0.05 / 0.26 ≈ 0.192.
    /// </summary>
    public double DeltaPrime
    {
        get
        {
            if (_bendingSign == EnumBendingSign.Negative)
                return _steelPositions.Dbottom / BottomSteelPositionFromTop;
            else
                return _steelPositions.Dtop / BottomSteelPositionFromTop;
        }
    }


    public Length BottomSteelPositionFromTop
    {
        get
        {
            if (_bendingSign == EnumBendingSign.Negative)
                return _thickness - _steelPositions.Dtop;
            else
                return _thickness - _steelPositions.Dbottom;
        }
    }

    /// <summary>
    /// Returns the compression-steel cover d2 for this sign: Dbottom for negative bending, Dtop otherwise.
    /// </summary>
    public Length TopSteelPositionFromTop
    {
        get
        {
            if (_bendingSign == EnumBendingSign.Negative)
                return _steelPositions.Dbottom;
            else
                return _steelPositions.Dtop;
        }
    }

}
