/*
 * Holds the list of ISectionValidityDomain records for an envelope.
 */
using System.Collections.Generic;

namespace ScageBusinessLibrary.Results
{
    public interface IEnvelopeResults
    {
        List<ISectionValidityDomain> SectionValidityDomain { get; set; }
    }
}
