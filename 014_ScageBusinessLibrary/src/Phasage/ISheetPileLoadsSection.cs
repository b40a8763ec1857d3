/*
 * Per-level sheet-pile values: a Level, one Torque and two Force values, plus Copy.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Phasage
{
    public interface ISheetPileLoadsSection
    {
        UnitsNet.Length Level { get; set; }

        UnitsNet.Torque MEd { get; set; }

        UnitsNet.Force VEd { get; set; }

        UnitsNet.Force NEd { get; set; }

        ISheetPileLoadsSection Copy();
    }
}
