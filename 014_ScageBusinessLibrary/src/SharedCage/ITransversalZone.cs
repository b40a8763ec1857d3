using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    /// <summary>
    /// A transversal zone of a cage element: transversal levels from Ztop downwards, one every
    /// Spacing.
    /// </summary>
    public interface ITransversalZone : ICageElementChild
    {
        Length Ztop { get; set; }

        Length Spacing { get; set; }

        List<Length> GetTransversalLevels();

        Length GetUpperTransversalLevel();

        Length GetLowerTransversalLevel();

        Length GetHeight();

        Mass GetMass();

        Area GetTranversalAvailableSection();
    }
}
