/*
 * Removes the level at ItemIndex; an index outside the list makes List.RemoveAt throw
 * ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    [Serializable]
    public class RemoveItemGeomException : IGeometricalException 
    {
        public int ItemIndex { get; set; }
        public void ApplyOn(ref List<Length> transversalLevelItems)
        {
            transversalLevelItems.RemoveAt(this.ItemIndex);
        }
    }
}
