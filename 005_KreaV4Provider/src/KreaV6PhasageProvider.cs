using ScageBusinessLibrary.Phasage;

namespace KreaV6Provider;

/// <summary>
/// Phases and efforts of a version 6 project file (.k6p): read by the same project loader and result decoders as the
/// other versions (009 KreaProjectProvider, K0Decoder, K0CombinaisonsDecoder), through the V4 provider's code.
/// </summary>
public class KreaPhasageProvider : KreaV4Provider.KreaPhasageProvider
{
	public KreaPhasageProvider(IPhaseSource phaseSource) : base(phaseSource)
	{
	}
}
