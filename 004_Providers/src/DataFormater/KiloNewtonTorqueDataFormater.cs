namespace Providers.DataFormater
{
    /// <summary>
    /// Moments: kilonewton meters in metric, kip feet otherwise, as TorqueDataFormater shows them.
    /// </summary>
    public class KiloNewtonTorqueDataFormater : TorqueDataFormater
    {
    }
}
