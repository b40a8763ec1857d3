/*
 * Adds nothing to its base config; CopyInto only forwards to the base copy.
 */
namespace ScageBusinessLibrary.Phasage;

public class SlsFoxtaPhaseSourceConfig : FoxtaPhaseSourceConfig, ISlsFoxtaPhaseSourceConfig, IFoxtaPhaseSourceConfig
{
    public void CopyInto(ISlsFoxtaPhaseSourceConfig toCopy)
    {
        base.CopyInto(toCopy);
    }
}
