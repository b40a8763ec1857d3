/*
 * Concreting column of a cage at an X, Y position, copied onto a given cage.
 */
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    public interface IConcretingColumn : ICageChild
    {
        Length XPosition { get; set; }

        Length YPosition { get; set; }

        Length Diameter { get; set; }

        IConcretingColumn GetCopy(ICage parent);
    }
}
