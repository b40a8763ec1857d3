/*
 * Uls validity limits: resistant bending and a resistant shear Force.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results
{
    public interface ISectionValidityDomainUls
    {
        IResistantBending ResistantBending { get; set; }

        Force ResistantShear { get; set; }
    }
}
