/*
 * Produces the bending envelope limited to the reference diagram's level range. GetEnveloppes
 * chains ExtremeValuesBendingGenerator, UpdateBendingAtRepetedLevels and CheakPeaks in that order,
 * each feeding the next. It then drops points outside the reference range, drops each point
 * identical to the one before it, and zeroes the four bending moments of the last point.
 */
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using UnitsNet;

namespace KernelScage.Rectangular;

internal class EnveloppePhaseBendingGenerator : Abstract2DTools, IEnveloppeGenerator
{
    private readonly List<ILoadsSectionResults> _orderedLevels;
    private readonly IOffsetDiagrams _offsetDiagrams;
    private readonly Length _offsetLength;

    public EnveloppePhaseBendingGenerator(List<ILoadsSectionResults> orderedLevels, IOffsetDiagrams offsetDiagrams,
        Length offset)
    {
        _orderedLevels = orderedLevels;
        _offsetDiagrams = offsetDiagrams;
        _offsetLength = offset;

        // With an empty reference diagram, both bounds stay at the default Length value.
        if (_offsetDiagrams.RefDiagram.Count > 0)
        {
            InitialTopLevel = _offsetDiagrams.RefDiagram[0].Loads.Level;
            InitialBottomLevel = _offsetDiagrams.RefDiagram.Last().Loads.Level;
        }
    }

    private Length InitialTopLevel { get; }

    private Length InitialBottomLevel { get; }

    public List<ILoadsSectionResults> GetEnveloppes()
    {
        var res = new List<ILoadsSectionResults>();

        var extremeValues = new ExtremeValuesBendingGenerator(_orderedLevels, _offsetDiagrams);
        var update = new UpdateBendingAtRepetedLevels(extremeValues.GenerateExtremeBendingValues(), _offsetDiagrams);
        var check = new CheakPeaks(update.CheckEveryLevel(), _offsetDiagrams, _offsetLength);

        var identifyPeaks = check.IdentifyAndUpdateBendingValuesAtPeaks();


        // Iterates backwards so removals do not shift indices still to be visited; points exactly
        // on either bound are kept.
        for (var i = identifyPeaks.Count - 1; i >= 0; i--)
            if (InitialTopLevel < identifyPeaks[i].Loads.Level || identifyPeaks[i].Loads.Level < InitialBottomLevel)
                identifyPeaks.Remove(identifyPeaks[i]);

        var enveloppeBendingDiagram = identifyPeaks;

        // Only consecutive duplicates are dropped, compared on level and on every ULS and SLS
        // moment, N and V within the shared tolerance.
        for (var i = 0; i <= enveloppeBendingDiagram.Count - 1; i++)
            if (i <= 0 || !AreIdenticLevels(enveloppeBendingDiagram[i - 1], enveloppeBendingDiagram[i]))
                res.Add(enveloppeBendingDiagram[i]);

        // An empty result is returned as is, since there is no last point to zero.
        if (res.Count <= 0)
            return res;

        res.Last().Loads.Uls.MNeg = Torque.Zero;
        res.Last().Loads.Uls.MPos = Torque.Zero;
        res.Last().Loads.Sls.MNeg = Torque.Zero;
        res.Last().Loads.Sls.MPos = Torque.Zero;

        return res;
    }


    private static bool AreIdenticLevels(ILoadsSectionResults a, ILoadsSectionResults b)
    {
        var tolerance = ScageBusinessLibrary.Shared.Constants.ToleranceDouble;

        return Math.Abs(a.Loads.Level.Meters - b.Loads.Level.Meters) < tolerance &&
               AreIdenticLimitStateValues(a.Loads.Uls, b.Loads.Uls) &&
               AreIdenticLimitStateValues(a.Loads.Sls, b.Loads.Sls);
    }

    /// <summary>
    /// One tolerance serves all four quantities, read in meganewton-metres for moments and
    /// meganewtons for forces.
    /// </summary>
    private static bool AreIdenticLimitStateValues(ScageBusinessLibrary.Loads.ITorsor a, ScageBusinessLibrary.Loads.ITorsor b)
    {
        var tolerance = ScageBusinessLibrary.Shared.Constants.ToleranceDouble;

        return Math.Abs(a.MNeg.MeganewtonMeters - b.MNeg.MeganewtonMeters) < tolerance &&
               Math.Abs(a.MPos.MeganewtonMeters - b.MPos.MeganewtonMeters) < tolerance &&
               Math.Abs(a.N.Meganewtons - b.N.Meganewtons) < tolerance &&
               Math.Abs(a.V.Meganewtons - b.V.Meganewtons) < tolerance;
    }
}
