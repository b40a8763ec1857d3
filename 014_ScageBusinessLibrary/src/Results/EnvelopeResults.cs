/*
 * Holds the envelope as a list of per-level validity domains, which the constructor creates empty.
 */
using System.Collections.Generic;

namespace ScageBusinessLibrary.Results;

public class EnvelopeResults : IEnvelopeResults
{
    public EnvelopeResults()
    {
        SectionValidityDomain = new List<ISectionValidityDomain>();
    }

    public List<ISectionValidityDomain> SectionValidityDomain { get; set; }
}
