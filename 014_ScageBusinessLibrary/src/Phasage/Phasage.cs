/*
 * Keeps the phases, envelopes and phase sources, and the current envelope and phase selection. A
 * phase belongs to an envelope only through its RefEnvelope, so membership is found by scanning
 * the phases. Removing an envelope detaches its phases but does not delete them. Phase sources
 * carry a 1-based Number, which the add and remove methods keep in line with list position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;
using DalveNo.DiagramManager;

namespace ScageBusinessLibrary.Phasage;

public class Phasage : IPhasage
{
    private readonly IList<IPhase> _phases;
    private readonly List<IEnvelope> _envelopes;
    private IEnvelope _selectedEnvelope;

    public Phasage()
    {
        _phases = new List<IPhase>();
        _envelopes = [];
        PhasageParameters = new PhasageParameters();
    }

    public IPhasageParameters PhasageParameters { get; set; }

    /// <summary>
    /// Returns the live inner list cast to a read-only view, not a copy.
    /// </summary>
    public IReadOnlyList<IPhase> Phases => (IReadOnlyList<IPhase>)_phases;

    public List<IEnvelope> Envelopes => _envelopes;

    public List<IPhaseSource> PhaseSources { get; set; } = [];

    public List<EnumGraph> DisplayedGraphs { get; set; } =
    [
        EnumGraph.Bending,
        EnumGraph.Shear,
        EnumGraph.Axial,
        EnumGraph.Longitudinal,
        EnumGraph.Transversal,
        EnumGraph.CageLongitudinal,
        EnumGraph.CageTransversal,
        EnumGraph.UlsAllowableBending,
        EnumGraph.UlsDeltaAllowableBending,
        EnumGraph.UlsAllowableShear,
        EnumGraph.UlsDeltaAllowableShear,
        EnumGraph.SlsAllowableBending,
        EnumGraph.SlsDeltaAllowableBending,
        EnumGraph.SlsSteelStress,
        EnumGraph.SlsConcreteStress,
        EnumGraph.SlsCrack,
        EnumGraph.BendingX,
        EnumGraph.BendingY,
        EnumGraph.ShearX,
        EnumGraph.ShearY
    ];

    public IEnvelope SelectedEnvelope
    {
        get => _selectedEnvelope;
        set
        {
            _selectedEnvelope = value;
            // If the selected phase already refers to this exact envelope instance, it stays
            // selected. Otherwise the envelope's first phase is selected, and if the envelope has
            // no phases the previous selection stays.
            if (SelectedPhase == null || !ReferenceEquals(SelectedPhase.RefEnvelope, _selectedEnvelope))
            {
                var phasesForEnvelope = GetPhasesForEnvelope(_selectedEnvelope);
                if (phasesForEnvelope.Count > 0)
                {
                    SelectedPhase = phasesForEnvelope[0];
                }
            }
        }
    }

    public IPhase SelectedPhase { get; set; }

    public void AddPhaseSource()
    {
        AddPhaseSource(ServiceLocator.Current.GetInstance<IPhaseSource>());
    }

    public void AddPhaseSource(IPhaseSource phaseSource)
    {
        PhaseSources.Add(phaseSource);
        // Numbering assumes the sources are already numbered 1..n: with three sources, the added
        // one gets 4.
        phaseSource.Number = PhaseSources.Count;
    }

    public void RemovePhaseSourceAt(int index)
    {
        // An index past the end is ignored; a negative index reaches RemoveAt, which throws
        // ArgumentOutOfRangeException.
        if (index >= PhaseSources.Count)
        {
            return;
        }

        PhaseSources.RemoveAt(index);
        // Sources after the removed one shift down by one: removing index 1 from numbers 1, 2, 3
        // leaves 1, 2, with the former 3 becoming 2.
        for (int i = index; i < PhaseSources.Count; i++)
        {
            PhaseSources[i].Number--;
        }
    }

    public IList<IPhase> GetPhasesForEnvelope(IEnvelope envelope)
    {
        // Returns a new list, so callers can change the phases' RefEnvelope while iterating it.
        return _phases.Where(n => n.RefEnvelope != null && n.RefEnvelope.Equals(envelope)).ToList();
    }

    public void AddPhaseRange(IList<IPhase> extractPhases)
    {
        extractPhases.ToList().ForEach(n => { _phases.Add(n); });
    }

    public void AddPhase(IPhase phase)
    {
        _phases.Add(phase);
    }

    public void RemovePhase(IPhase phase)
    {
        _phases.Remove(phase);
    }

    public void AddEnvelope(IEnvelope envelope)
    {
        _envelopes.Add(envelope);
    }

    public void RemoveEnvelope(IEnvelope envelope)
    {
        foreach (var variable in GetPhasesForEnvelope(envelope))
        {
            variable.RefEnvelope = null;
        }

        _envelopes.Remove(envelope);
    }

    public void RemoveAllPhases()
    {
        _phases.Clear();
    }

    /// <summary>
    /// Only removes sources of type Foxta, then renumbers the remaining sources from 1.
    /// </summary>
    public void RemoveNonRectangularPhaseSources()
    {
        PhaseSources.RemoveAll(x => x.PhaseSourceType == EnumPhaseSourceType.Foxta);

        for (var i = 0; i < PhaseSources.Count; i++)
        {
            // RemoveAll can leave gaps, so numbers are rebuilt to match position, as
            // AddPhaseSource expects.
            PhaseSources[i].Number = i + 1;
        }
    }

    public IEnumerable<IPhase> GetUnassignedPhases()
    {
        // Deferred query: it reflects later changes, and adding or removing phases while
        // enumerating it throws.
        return _phases.Where(n => n.RefEnvelope == null);
    }

    public void ClearEmptyEnvelopes()
    {
        var removeEnvelopes = new List<IEnvelope>();
        // Empty envelopes are collected first, because removing them inside this index loop would
        // skip the entry after each removal.
        for (var index = 0; index < _envelopes.Count; index++)
        {
            if (GetPhasesForEnvelope(_envelopes[index]).Count == 0)
            {
                removeEnvelopes.Add(_envelopes[index]);
            }
        }

        foreach (var envelope in removeEnvelopes)
        {
            RemoveEnvelope(envelope);
        }
    }
}
