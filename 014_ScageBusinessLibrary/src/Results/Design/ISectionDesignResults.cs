
/*
 * Pairs a ULS design with an SLS design of a section; Copy returns another such pair.
 */
namespace ScageBusinessLibrary.Results.Design
{
    public interface ISectionDesignResults
    {
        Uls.ISectionDesignResultsUls Uls { get; set; }

        Design.Sls.Flexural.Interfaces.ISectionDesignResultsSls Sls { get; set; }

        ISectionDesignResults Copy();
    }
}
