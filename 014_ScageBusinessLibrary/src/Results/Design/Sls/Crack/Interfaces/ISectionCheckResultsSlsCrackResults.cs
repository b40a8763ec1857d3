namespace ScageBusinessLibrary.Results.Design.Sls.Crack.Interfaces;

/// <summary>
/// Crack widths for positive and negative bending; a side that was not checked is null.
/// </summary>
public interface ISectionCheckResultsSlsCrackResults
{
    ISlsCrackSideResults Positive { get; set; }

    ISlsCrackSideResults Negative { get; set; }

    /// <summary>
    /// Whether a crack width check was asked for this section.
    /// </summary>
    bool CrackRequested { get; set; }

    ISectionCheckResultsSlsCrackResults Copy();
}
