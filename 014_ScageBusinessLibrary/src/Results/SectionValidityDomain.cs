/*
 * Validity domain at one level, holding separate ULS and SLS limits.
 */
namespace ScageBusinessLibrary.Results;
using UnitsNet;

public class SectionValidityDomain : ISectionValidityDomain
{
    public Length Level { get; set; }

    public ISectionValidityDomainUls Uls { get; set; }

    public ISectionValidityDomainSls Sls { get; set; }
}
