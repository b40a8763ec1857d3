/*
 * Immutable base for a folding, holding a name, an additional length and a mandrel that are fixed
 * at construction. BarType compares this mandrel against its minimal mandrel.
 */
using System;
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    [Serializable]
    public abstract class Folding : IFolding
    {
        #region Public Properties
        public string Name { get; }
        public Length AdditionalLength { get; }
        public Length Mandrel { get; }
        #endregion

        #region
        public Folding(string name, Length additionalLength, Length mandrel)
        {
            this.Name = name;
            this.AdditionalLength = additionalLength;
            this.Mandrel = mandrel;
        }
        #endregion
    }
}
