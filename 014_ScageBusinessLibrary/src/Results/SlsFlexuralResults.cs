/*
 * Pairs the negative and positive SLS flexural check results. Copy duplicates each one through its
 * own Copy, so both must be set before copying.
 */
using ScageBusinessLibrary.Results.Checks;

namespace ScageBusinessLibrary.Results;

public class SlsFlexuralResults : ISlsFlexuralResults
{
    public ISectionCheckResultsSlsFlexural Negative { get; set; }

    public ISectionCheckResultsSlsFlexural Positive { get; set; }

    public ISlsFlexuralResults Copy()
    {
        return new SlsFlexuralResults()
        {
            Negative = Negative.Copy(),
            Positive = Positive.Copy()
        };
    }
}
