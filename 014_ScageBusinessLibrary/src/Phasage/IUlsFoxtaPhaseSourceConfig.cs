/*
 * Uls Foxta config: it adds a double PartialFactor and CopyInto over the Uls type.
 */
using ScageBusinessLibrary.Shared;

namespace ScageBusinessLibrary.Phasage
{
    public interface IUlsFoxtaPhaseSourceConfig : IFoxtaPhaseSourceConfig
    {
        double PartialFactor { get; set; }


        void CopyInto(IUlsFoxtaPhaseSourceConfig toCopy);
    }
}
