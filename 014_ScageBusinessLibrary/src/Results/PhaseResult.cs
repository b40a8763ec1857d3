/*
 * Holds one phase and the list of results built from its loads sections.
 * GenerateLoadsResultsFromPhase rebuilds that list with one result per loads section, in the
 * phase's order. Each result holds its own copy of the section.
 */
using System;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using System.Collections.Generic;
using DalveNo.DiagramManager;
namespace ScageBusinessLibrary.Results;
[Serializable]
public class PhaseResult : IPhaseResult
{
    public PhaseResult()
    {
        LoadResults = new List<ILoadsSectionResults>();
    }

    public PhaseResult(IPhase phase)
    {
        Phase = phase;
    }

    public IPhase Phase { get; set; }

    public List<ILoadsSectionResults> LoadResults { get; set; } = new List<ILoadsSectionResults>();

    /// <summary>
    /// Returns the live list rather than a copy, so a caller's changes alter this result.
    /// </summary>
    public List<ILoadsSectionResults> GetValues()
    {
        return LoadResults;
    }

    /// <summary>
    /// Phase must be set first, because the parameterless constructor leaves it null. Earlier
    /// results are replaced, not merged.
    /// </summary>
    public void GenerateLoadsResultsFromPhase()
    {
        LoadResults = new List<ILoadsSectionResults>();

        foreach (ILoadsSection item in Phase.LoadsSection)
        {
            LoadResults.Add(GetResultsFromLoadSection(item));
        }
    }

    private ILoadsSectionResults GetResultsFromLoadSection(ILoadsSection item)
    {
        var output = new LoadsSectionResults
        {
            Loads = item.Copy()
        };
        // This zeroes SLS shear on a copy, so the phase's own loads section keeps its shear.
        output.Loads.Sls.V = UnitsNet.Force.Zero;
        return output;
    }
}
