using ScageBusinessLibrary.Results.Design.Sls.Crack.Interfaces;

namespace ScageBusinessLibrary.Results.Checks;

public class SectionCheckResultsSls : ISectionCheckResultsSls
{
    public ISectionCheckResultsSlsFlexural? PositiveFlexural { get; set; }
    public ISectionCheckResultsSlsFlexural? NegativeFlexural { get; set; }
    public ISectionCheckResultsSlsCrackResults? CrackResults { get; set; }
    
    /// <summary>
    /// Each part is copied through its own Copy; the parts are nullable, and a null part stays
    /// null in the copy.
    /// </summary>
    public ISectionCheckResultsSls Copy()
    {
        SectionCheckResultsSls copy = new()
        {
            PositiveFlexural = PositiveFlexural?.Copy(),
            NegativeFlexural = NegativeFlexural?.Copy(),
            CrackResults = CrackResults?.Copy()
        };

        return copy;
    }
}
