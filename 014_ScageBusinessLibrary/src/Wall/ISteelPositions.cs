/*
 * Holds two settable lengths, Dbottom and Dtop, describing steel positions.
 */
using UnitsNet;
using UnitsNet.Units;

namespace ScageBusinessLibrary.Wall;

public interface ISteelPositions
{
    Length Dbottom { get; set; }

    Length Dtop { get; set; }
}
