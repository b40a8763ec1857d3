/*
 * Inserts one level into a list of transversal levels kept in descending order, leaving the list
 * unchanged when that exact level, compared in meters, is already present.
 */
using System;
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    [Serializable]
    public class AddItemGeomException : IGeometricalException
    {
        public Length Level { get; set; } = Length.Zero;

        public int ItemIndex { get; set; }
        public void ApplyOn(ref List<Length> transversalLevelItems)
        {
            var index = 0;
            // Skips every level above this one. For example, levels [3, 2, 1] m and Level 1.5 m
            // stop at index 2, giving [3, 2, 1.5, 1].
            while (index < transversalLevelItems.Count && this.Level < transversalLevelItems[index])
            {
                index++;
            }

            if (index < transversalLevelItems.Count && this.Level.Meters == transversalLevelItems[index].Meters)
            {
                return;
            }

            if (index == transversalLevelItems.Count)
                transversalLevelItems.Add(this.Level);
            else
                transversalLevelItems.Insert(index, this.Level);
        }
    }
}
