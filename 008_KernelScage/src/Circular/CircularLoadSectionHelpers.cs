/*
 * Inserts a load section at a chosen level into a level-ordered list, with its SLS and ULS torsors
 * interpolated between the two neighbouring sections. The public method finds the neighbours,
 * builds the new section and inserts it between them. The private helpers interpolate component by
 * component, working in kN, kN·m and metres. The list is changed in place, and nothing is added
 * when the level cannot be bracketed.
 */
using Common;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Shared;
using System;
using System.Collections.Generic;
using UnitsNet;

namespace KernelScage.Circular
{
    internal class CircularLoadSectionHelpers
    {
        internal static void AddCircularLoadSectionByInterpolation(List<ICircularLoadsSection> listToModify, Length atLevel)
        {
            // With fewer than two sections there is no pair to interpolate between, so the list is
            // left unchanged.
            if (listToModify.Count < 2)
            {
                return;
            }
            // This flag is true when levels decrease along the list, as with
            // depth-ordered sections from top to bottom. The search below then picks the first
            // section past atLevel in list order.
            bool isDecreasingLevelList = listToModify[0].Level > listToModify[listToModify.Count - 1].Level;
            ICircularLoadsSection? previousLoad = null;
            ICircularLoadsSection? nextLoad = null;
            if (isDecreasingLevelList)
            {
                nextLoad = listToModify.FindFirst(n => n.Level < atLevel);
            }
            else
            {
                nextLoad = listToModify.FindFirst(n => n.Level > atLevel);
            }
            // No section lies past atLevel, meaning the level is beyond the end of the list, so
            // nothing is added.
            if (nextLoad == null)
            {
                return;
            }
            // Step back from the next section over every entry at the same level, so previousLoad
            // becomes the nearest earlier entry at a different level. For example, with ascending
            // levels 0, 5, 10 m and atLevel 7 m, nextLoad is 10 m at index 2, nextIndex becomes 1,
            // and previousLoad is 5 m.
            int nextIndex = listToModify.IndexOf(nextLoad);
            while (nextIndex >= 0 && (listToModify[nextIndex].Level).Equals(nextLoad.Level))
            {
                nextIndex--;
            }
            // An index below zero means atLevel lies before the first level in the list, so there
            // is no previous section to interpolate from.
            if (nextIndex < 0)
            {
                return;
            }
            previousLoad = listToModify[nextIndex];

            CircularLoadsSection newCircularLoadSectionItem = new CircularLoadsSection();

            newCircularLoadSectionItem.Level = atLevel;
            InterpolateTorsor(newCircularLoadSectionItem.SlsTorsor, n => n.SlsTorsor, previousLoad, nextLoad, atLevel);
            InterpolateTorsor(newCircularLoadSectionItem.UlsTorsor, n => n.UlsTorsor, previousLoad, nextLoad, atLevel);

            // Inserting right after previousLoad keeps the list ordered; in the example above the
            // levels become 0, 5, 7, 10 m.
            listToModify.Insert(nextIndex + 1, newCircularLoadSectionItem);
        }
        private static void InterpolateTorsor(ICircularTorsor torsorToModify, Func<ICircularLoadsSection, ICircularTorsor> getVal, ICircularLoadsSection previousLoad, ICircularLoadsSection nextLoad, Length atLevel)
        {
            // Each of the seven components, with positive and negative moments handled separately,
            // is interpolated on its own from the same two sections.
            torsorToModify.N = InterpolateForce(n => getVal(n).N, previousLoad, nextLoad, atLevel);
            torsorToModify.Vx = InterpolateForce(n => getVal(n).Vx, previousLoad, nextLoad, atLevel);
            torsorToModify.Vy = InterpolateForce(n => getVal(n).Vy, previousLoad, nextLoad, atLevel);
            torsorToModify.MxPos = InterpolateTorque(n => getVal(n).MxPos, previousLoad, nextLoad, atLevel);
            torsorToModify.MxNeg = InterpolateTorque(n => getVal(n).MxNeg, previousLoad, nextLoad, atLevel);
            torsorToModify.MyPos = InterpolateTorque(n => getVal(n).MyPos, previousLoad, nextLoad, atLevel);
            torsorToModify.MyNeg = InterpolateTorque(n => getVal(n).MyNeg, previousLoad, nextLoad, atLevel);
        }
        private static Force InterpolateForce(Func<ICircularLoadsSection, Force> getVal, ICircularLoadsSection previousLoad, ICircularLoadsSection nextLoad, Length atLevel)
        {
            // Values are passed in kilonewtons and levels in metres, so sections stored in other
            // units are interpolated on one common scale.
            return Force.FromKilonewtons(Utils.LinearInterpolation(getVal(previousLoad).Kilonewtons, getVal(nextLoad).Kilonewtons, previousLoad.Level.Meters, nextLoad.Level.Meters, atLevel.Meters));
        }
        private static Torque InterpolateTorque(Func<ICircularLoadsSection, Torque> getVal, ICircularLoadsSection previousLoad, ICircularLoadsSection nextLoad, Length atLevel)
        {
            return Torque.FromKilonewtonMeters(Utils.LinearInterpolation(getVal(previousLoad).KilonewtonMeters, getVal(nextLoad).KilonewtonMeters, previousLoad.Level.Meters, nextLoad.Level.Meters, atLevel.Meters));
        }
    }
}
