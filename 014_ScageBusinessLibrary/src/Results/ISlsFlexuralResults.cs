/*
 * Negative and positive flexural Sls results, with a Copy returning the same interface.
 */
using ScageBusinessLibrary.Results.Checks;

namespace ScageBusinessLibrary.Results
{
    public interface ISlsFlexuralResults
    {
        ISectionCheckResultsSlsFlexural Negative { get; set; }

        ISectionCheckResultsSlsFlexural Positive { get; set; }


        ISlsFlexuralResults Copy();
    }
}
