/*
 * Reinforcement bar type: name, type, nominal and overall diameters, minimal mandrel, nominal
 * section and linear mass, with a copy and a check against a folding.
 */
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    public interface IBarType
    {
        string Name { get; }

        string Type { get; }

        Length NominalDiameter { get; }

        Length OverallDiameter { get; }

        Length MinimalMandrel { get; }

        Area NominalSection { get; }

        Mass LinearMass { get; }

        IBarType GetCopy();

        bool IsFoldingCompatible(IFolding folding);
    }
}
