/*
 * Exposes read-only geometry that a μ analysis works on: a DeltaPrime value and the top and bottom
 * steel positions.
 */
using System;
using UnitsNet;
using ScageBusinessLibrary.Wall;
using ScageBusinessLibrary.Loads;

namespace ScageBusinessLibrary.Results.Design.Uls.Flexural.MuAnalysis
{
    public interface IGeometryAnalysis
    {
        double DeltaPrime { get; }

        Length BottomSteelPositionFromTop { get; }

        Length TopSteelPositionFromTop { get; }
    }
}
