/*
 * SLS limits of a section: resisting bending, allowed steel and concrete stresses, and allowed
 * crack opening, none of them initialized here.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results;

public class SectionValidityDomainSls : ISectionValidityDomainSls
{
    public IResistantBending ResistantBending { get; set; }

    public IStresses SteelAllowedStresses { get; set; }

    public IStresses ConcreteAllowedStresses { get; set; }

    public IAllowedCrackOpening AllowedCrackOpening { get; set; }
}
