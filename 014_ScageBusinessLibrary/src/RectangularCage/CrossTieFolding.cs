/*
 * Cross-tie folding that only passes its name, extra length and mandrel on to the shared Folding
 * base.
 */
using System;
using ScageBusinessLibrary.SharedCage;
using UnitsNet;

namespace ScageBusinessLibrary.RectangularCage;

[Serializable]
public class CrossTieFolding : Folding, ICrossTieFolding
{
    public CrossTieFolding(string name, Length additionalLength, Length mandrel):base(name, additionalLength, mandrel)
    {
    }
}
