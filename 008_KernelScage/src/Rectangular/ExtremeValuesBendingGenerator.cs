/*
 * Recomputes the extreme bending moments at every level of an ordered list of section results,
 * using the offset diagrams.
 */
using DalveNo.DiagramManager;
using ScageBusinessLibrary.Results;

namespace KernelScage.Rectangular;

internal class ExtremeValuesBendingGenerator : Abstract2DTools
{
    private readonly List<ILoadsSectionResults> _orderedLevels;
    private readonly IOffsetDiagrams _offsetDiagrams;

    public ExtremeValuesBendingGenerator(List<ILoadsSectionResults> orderedLevels, IOffsetDiagrams offsetDiagrams)
    {
        _orderedLevels = orderedLevels;
        _offsetDiagrams = offsetDiagrams;
    }

    public List<ILoadsSectionResults> GenerateExtremeBendingValues()
    {
        // Copying first gives a result list of the same length and order; each slot is then
        // replaced, so _orderedLevels keeps its original entries.
        var newList = new List<ILoadsSectionResults>(_orderedLevels);

        for (var i = 0; i <= _orderedLevels.Count - 1; i++) newList[i] = GetExtremeValuesBendingAtOneLevel(_orderedLevels[i]);

        return newList;
    }

    private ILoadsSectionResults GetExtremeValuesBendingAtOneLevel(ILoadsSectionResults loadsSection)
    {
        // A new result built from the input entry; only its four bending moments are overwritten
        // below, and the rest is whatever this constructor carries over.
        var res = new LoadsSectionResults(loadsSection);

        // Each moment is the one-side extreme for its sign and limit state, taken at the entry's
        // own level.
        res.Loads.Uls.MNeg = GetExtremeTorqueOnOneSide(ScageBusinessLibrary.Loads.EnumBendingSign.Negative,
            ScageBusinessLibrary.Shared.EnumSlsUls.Uls, loadsSection.Loads.Level, loadsSection, _offsetDiagrams);

        res.Loads.Uls.MPos = GetExtremeTorqueOnOneSide(ScageBusinessLibrary.Loads.EnumBendingSign.Positive,
            ScageBusinessLibrary.Shared.EnumSlsUls.Uls, loadsSection.Loads.Level, loadsSection, _offsetDiagrams);

        res.Loads.Sls.MNeg = GetExtremeTorqueOnOneSide(ScageBusinessLibrary.Loads.EnumBendingSign.Negative,
            ScageBusinessLibrary.Shared.EnumSlsUls.Sls, loadsSection.Loads.Level, loadsSection, _offsetDiagrams);

        res.Loads.Sls.MPos = GetExtremeTorqueOnOneSide(ScageBusinessLibrary.Loads.EnumBendingSign.Positive,
            ScageBusinessLibrary.Shared.EnumSlsUls.Sls, loadsSection.Loads.Level, loadsSection, _offsetDiagrams);

        return res;
    }
}
