/*
 * ULS limits of a section: resisting bending moments and resisting shear force.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results;

public class SectionValidityDomainUls : ISectionValidityDomainUls
{
    public IResistantBending ResistantBending { get; set; }

    public Force ResistantShear { get; set; }
}
