/*
 * Sls Foxta config; it only adds CopyInto over the same Sls type.
 */
using ScageBusinessLibrary.Shared;

namespace ScageBusinessLibrary.Phasage
{
    public interface ISlsFoxtaPhaseSourceConfig : IFoxtaPhaseSourceConfig
    {
        void CopyInto(ISlsFoxtaPhaseSourceConfig toCopy);
    }
}
