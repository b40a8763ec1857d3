/*
 * Sls section check result pairing positive and negative flexural results with crack results; Copy
 * returns the same interface.
 */
using ScageBusinessLibrary.Results.Design.Sls.Crack.Interfaces;

namespace ScageBusinessLibrary.Results.Checks
{
    public interface ISectionCheckResultsSls
    {
        ISectionCheckResultsSlsFlexural PositiveFlexural { get; set; }

        ISectionCheckResultsSlsFlexural NegativeFlexural { get; set; }

        ISectionCheckResultsSlsCrackResults CrackResults { get; set; }

        ISectionCheckResultsSls Copy();
    }
}
