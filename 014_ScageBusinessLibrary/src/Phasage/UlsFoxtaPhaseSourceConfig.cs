/*
 * Extends the base config with a partial factor starting at 1, which CopyInto copies after the
 * base copy.
 */
namespace ScageBusinessLibrary.Phasage;

public class UlsFoxtaPhaseSourceConfig: FoxtaPhaseSourceConfig, IUlsFoxtaPhaseSourceConfig, IFoxtaPhaseSourceConfig
{
    public double PartialFactor { get; set; } = 1;

    public void CopyInto(IUlsFoxtaPhaseSourceConfig toCopy)
    {
        base.CopyInto(toCopy);
        toCopy.PartialFactor = this.PartialFactor;
    }
}
