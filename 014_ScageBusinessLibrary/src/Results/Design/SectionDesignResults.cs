namespace ScageBusinessLibrary.Results.Design;

public class SectionDesignResults : ISectionDesignResults
{
    public Uls.ISectionDesignResultsUls Uls { get; set; }

    public Design.Sls.Flexural.Interfaces.ISectionDesignResultsSls Sls { get; set; }

    /// <summary>
    /// Uls and Sls are each copied deeply; one not yet set stays null in the copy.
    /// </summary>
    public ISectionDesignResults Copy()
    {
        return new SectionDesignResults()
        {
            Uls = Uls?.Copy(),
            Sls = Sls?.Copy()
        };
    }
}
