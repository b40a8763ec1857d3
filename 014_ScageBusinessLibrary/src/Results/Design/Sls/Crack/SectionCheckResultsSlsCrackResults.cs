/*
 * Holds the crack results of a section for both bending signs together with the request flag, and
 * copies them side by side.
 */
using ScageBusinessLibrary.Results.Design.Sls.Crack.Interfaces;

namespace ScageBusinessLibrary.Results.Design.Sls.Crack;

public class SectionCheckResultsSlsCrackResults : ISectionCheckResultsSlsCrackResults
{
    public ISlsCrackSideResults Positive { get; set; }

    public ISlsCrackSideResults Negative { get; set; }

    public bool CrackRequested { get; set; }

    public ISectionCheckResultsSlsCrackResults Copy()
    {
        // Copies each side through its own Copy and keeps a side that is null as null, since a
        // side that was not checked is null.
        return new SectionCheckResultsSlsCrackResults
        {
            Positive = Positive?.Copy(),
            Negative = Negative?.Copy(),
            CrackRequested = CrackRequested
        };
    }
}
