/*
 * Stirrup-specific folding; the name, additional length and mandrel pass unchanged to the shared
 * Folding base, and it adds no behaviour.
 */
using System;
using UnitsNet;
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.RectangularCage
{
    [Serializable]
    public class StirrupFolding : Folding, IStirrupFolding
    {
        public StirrupFolding(string name, Length additionalLength, Length mandrel) : base(name, additionalLength, mandrel)
        { }
    }
}
