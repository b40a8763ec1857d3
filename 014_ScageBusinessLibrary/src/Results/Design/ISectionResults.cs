/*
 * Gathers a section's design, its SLS check, the mu analyses for both bending signs and the
 * validity flags; Copy returns another ISectionResults.
 */
using UnitsNet;
using ScageBusinessLibrary.Results.Design.Uls.Flexural.MuAnalysis;
using System;
using ScageBusinessLibrary.Results.Checks;

namespace ScageBusinessLibrary.Results.Design
{
    public interface ISectionResults
    {
        ISectionDesignResults Design { get; set; }

        ISectionCheckResultsSls SlsCheck { get; set; }

        double DeltaPrime { get; set; }

        Length BottomSteelPositionFromTop { get; set; }

        /// <summary>
        /// Get-only, unlike BottomSteelPositionFromTop, so callers cannot set it through this
        /// interface.
        /// </summary>
        Length TopSteelPositionFromTop { get; }

        IMuAnalysisSideResults MuAnalysisPos { get; set; }

        IMuAnalysisSideResults MuAnalysisNeg { get; set; }

        bool IsUlsValid { get; set; }

        bool IsSlsValid { get; set; }

        ISectionResults Copy();
    }
}
