/*
 * Sls validity limits: allowed crack opening, allowed concrete and steel stresses, and resistant
 * bending.
 */
namespace ScageBusinessLibrary.Results
{
    public interface ISectionValidityDomainSls
    {
        IAllowedCrackOpening AllowedCrackOpening { get; set; }

        IStresses ConcreteAllowedStresses { get; set; }

        IResistantBending ResistantBending { get; set; }

        IStresses SteelAllowedStresses { get; set; }
    }
}
