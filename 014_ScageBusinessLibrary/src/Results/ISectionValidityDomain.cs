/*
 * The Sls and Uls validity domains of a section at one Level.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results
{
    public interface ISectionValidityDomain
    {
        Length Level { get; set; }

        ISectionValidityDomainSls Sls { get; set; }

        ISectionValidityDomainUls Uls { get; set; }
    }
}
