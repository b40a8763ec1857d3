using System;
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    [Serializable]
    public class MoveItemGeomException : IGeometricalException
    {
        public Length Offset { get; set; } = Length.Zero;

        public int ItemIndex { get; set; }
        public void ApplyOn(ref List<Length> transversalLevelItems)
        {
            // An index out of range is ignored, so no exception is thrown.
            if (this.ItemIndex < 0 || this.ItemIndex > transversalLevelItems.Count - 1)
            {
                return;
            }
            // The list is sorted by descending level. A move is kept only if the level stays
            // strictly between its neighbours. Example: [3, 2, 1] with index 1 and offset +1
            // reaches 3, so nothing changes.
            var newLevelItem = transversalLevelItems[this.ItemIndex] + this.Offset;
            // if moved up to or past the previous level there is no move
            if (this.ItemIndex > 0 && newLevelItem >= transversalLevelItems[this.ItemIndex - 1])
            {
                return;
            }

            // if moved down to or past the next level there is no move
            if (this.ItemIndex < transversalLevelItems.Count - 1 && newLevelItem <= transversalLevelItems[this.ItemIndex + 1])
            {
                return;
            }
            transversalLevelItems[this.ItemIndex] = newLevelItem;
        }

    }
}
