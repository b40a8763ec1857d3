using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    /// <summary>
    /// A change (add, move or remove) applied to a list of transversal levels sorted by descending
    /// level.
    /// </summary>
    public interface IGeometricalException
    {
        int ItemIndex { get; set; }

        void ApplyOn(ref List<Length> transversalLevelItems);
    }
}
