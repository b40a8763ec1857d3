/*
 * Builds three load diagrams from a phase's load sections: a reference copy and two copies shifted
 * up and down by a given offset. The constructor wraps each phase section once.
 * GenerateOffsetDiagrams walks those sections in order and drops any interior section whose level
 * matches both neighbours. It passes each kept section to GetNewLoadsSection once per diagram. For
 * shifted copies, N and V are looked up again at the new level in the wrapped input list.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using UnitsNet;

namespace KernelScage.Rectangular;

/// <summary>
/// This class reads Input Torsors in the Phase argument given
/// It generates Initial loads diagrams in a default format that can be used by other kernel classes
/// </summary>
internal class InitialLevelsGenerator: EffortAccesor, IInitialLevelGenerator
{
    /// <summary>
    /// Wrapped phase sections in phase order, read both by the walk in GenerateOffsetDiagrams and
    /// by the effort lookups at shifted levels.
    /// </summary>
    private readonly List<ILoadsSectionResults> _inputDiagram;

    public InitialLevelsGenerator(IPhase phase)
    {
        _inputDiagram = phase.LoadsSection.Select(n => new LoadsSectionResults(n)).ToList<ILoadsSectionResults>();
    }

    public IOffsetDiagrams GenerateOffsetDiagrams(Length offset)
    {
        OffsetDiagrams toReturn = new() { Offset = offset};

        List<ILoadsSectionResults> initialLevelsRef = new();
        List<ILoadsSectionResults> initialLevelsUp  = new();
        List<ILoadsSectionResults> initialLevelsDown  = new();

        int refIndex = -1;

        foreach (var section in _inputDiagram)
        {
            refIndex++;

            // A section is dropped only when it is neither first nor last and its level matches
            // both neighbours within tolerance, so a run of equal levels keeps just its two ends:
            // levels 0, 1, 1, 1, 2 give diagrams with levels 0, 1, 1, 2.
            if(refIndex >= 1 && refIndex  < _inputDiagram.Count-1)
                if (Math.Abs(_inputDiagram[refIndex].Loads.Level.Meters - _inputDiagram[refIndex - 1].Loads.Level.Meters) < Constants.ToleranceDouble)
                    if (Math.Abs(_inputDiagram[refIndex].Loads.Level.Meters - _inputDiagram[refIndex+1].Loads.Level.Meters) < Constants.ToleranceDouble)
                        continue;

            // Each kept section adds one entry to all three lists, so the diagrams stay the same
            // length and each index equals the entry's position in its own list.
            ILoadsSectionResults loadsSection1 = GetNewLoadsSection(section, initialLevelsRef.Count, Length.Zero,EnumDiagram.Ref);
            initialLevelsRef.Add(loadsSection1);

            ILoadsSectionResults loadsSection2 = GetNewLoadsSection(section, initialLevelsUp.Count, offset, EnumDiagram.Up);
            initialLevelsUp.Add(loadsSection2);

            ILoadsSectionResults loadsSection3 = GetNewLoadsSection(section, initialLevelsDown.Count, -offset, EnumDiagram.Down);
            initialLevelsDown.Add(loadsSection3);
        }

        toReturn.UpDiagram = initialLevelsUp;
        toReturn.RefDiagram = initialLevelsRef;
        toReturn.DownDiagram = initialLevelsDown;

        return toReturn;
    }

    /// <summary>
    /// This method creates a line ILoadsSectionResults shifted by offset 
    /// </summary>
    private ILoadsSectionResults GetNewLoadsSection(ILoadsSectionResults loadsSection, int index, Length offset, EnumDiagram diagram)
    {
        // A zero offset, as for Ref, returns a copy-constructed section instead of a shifted one;
        // Up and Down get the same when the offset itself is within tolerance of zero.
        if (Math.Abs(offset.Meters) < Constants.ToleranceDouble)
            return new LoadsSectionResults(loadsSection) { OriginalDiagram = diagram, DiagramIndex= index };

        LoadsSectionResults loadsSectionResults = new LoadsSectionResults();

        // The shifted level is rounded to three decimals of a metre: 2.3456 m with an offset of
        // 0.25 m gives 2.596 m.
        loadsSectionResults.Loads.Level = Length.FromMeters(Math.Round(loadsSection.Loads.Level.Meters + offset.Meters, 3));

        loadsSectionResults.Loads.Uls  = loadsSection.Loads.Uls.GetClone();
        loadsSectionResults.Loads.Uls.V = Force.FromKilonewtons(FindEffortValue(loadsSectionResults.Loads.Level,_inputDiagram,EnumSlsUls.Uls,n=>n.Loads.Uls.V.Kilonewtons, n => n.Loads.Sls.V.Kilonewtons)); 
        loadsSectionResults.Loads.Uls.N = Force.FromKilonewtons(FindEffortValue(loadsSectionResults.Loads.Level,_inputDiagram,EnumSlsUls.Uls,n=>n.Loads.Uls.N.Kilonewtons, n => n.Loads.Sls.N.Kilonewtons));

        loadsSectionResults.Loads.Sls  = loadsSection.Loads.Sls.GetClone();
        // SLS shear is set to zero rather than looked up, while SLS N is read at the shifted level
        // like the ULS efforts.
        loadsSectionResults.Loads.Sls.V = Force.Zero;
        loadsSectionResults.Loads.Sls.N = Force.FromKilonewtons(FindEffortValue(loadsSectionResults.Loads.Level, _inputDiagram, EnumSlsUls.Sls, n => n.Loads.Uls.N.Kilonewtons, n => n.Loads.Sls.N.Kilonewtons));
        

        loadsSectionResults.OriginalDiagram = diagram;
        loadsSectionResults.DiagramIndex = index;
 
        return loadsSectionResults;
    } 
}
