/*
 * Per-level record of three Pressure values and three Length values, each given as an overall
 * value plus Left and Right values.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Phasage
{
    public interface ISigmaSlsZone
    {
        UnitsNet.Length Level { get; set; }

        UnitsNet.Pressure SigmaSls { get; set; }

        UnitsNet.Pressure SigmaSlsLeft { get; set; }

        UnitsNet.Pressure SigmaSlsRight { get; set; }


        UnitsNet.Length WkMax { get; set; }

        UnitsNet.Length WkMaxLeft { get; set; }

        UnitsNet.Length WkMaxRight { get; set; }
    }
}
