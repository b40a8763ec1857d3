/*
 * Collects one section's results: design results, SLS check results, geometry values and the ULS
 * and SLS validity flags. The constructor creates empty design and SLS-check objects. Copy calls
 * Design.Copy and SlsCheck.Copy without null checks, so both must still be non-null when it runs.
 * The numeric, length and flag values are assigned directly.
 */
using UnitsNet;
using ScageBusinessLibrary.Results.Design.Uls.Flexural.MuAnalysis;
using System;
using ScageBusinessLibrary.Results.Checks;

namespace ScageBusinessLibrary.Results.Design;
[Serializable]
public class SectionResults : ISectionResults
{
    public SectionResults()
    {
        Design = new SectionDesignResults
        {

        };
        SlsCheck = new SectionCheckResultsSls
        {

        };
    }

    public ISectionDesignResults Design { get; set; }

    public ISectionCheckResultsSls SlsCheck { get; set; }

    public double DeltaPrime { get; set; }

    public Length BottomSteelPositionFromTop { get; set; }

    public Length TopSteelPositionFromTop { get; }

    public IMuAnalysisSideResults MuAnalysisPos { get; set; }
    public IMuAnalysisSideResults MuAnalysisNeg { get; set; }
    public bool IsUlsValid { get; set; }
    public bool IsSlsValid { get; set; }

    public ISectionResults Copy()
    {
        return new SectionResults
        {
            BottomSteelPositionFromTop = BottomSteelPositionFromTop,
            DeltaPrime = DeltaPrime,
            Design = Design.Copy(),
            IsSlsValid = IsSlsValid,
            IsUlsValid = IsUlsValid,
            SlsCheck = SlsCheck.Copy(),
        };
    }
}
