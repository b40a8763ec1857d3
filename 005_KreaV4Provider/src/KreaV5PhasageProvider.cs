using ScageBusinessLibrary.Phasage;

namespace KreaV5Provider;

/// <summary>
/// Phases and efforts of a version 5 project file (.k5p): read by the same project loader and result decoders as the
/// other versions (009 KreaProjectProvider, K0Decoder, K0CombinaisonsDecoder), through the V4 provider's code.
/// </summary>
public class KreaPhasageProvider : KreaV4Provider.KreaPhasageProvider
{
	public KreaPhasageProvider(IPhaseSource phaseSource) : base(phaseSource)
	{
	}
}
