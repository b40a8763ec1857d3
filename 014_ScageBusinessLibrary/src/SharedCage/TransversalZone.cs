using System;
using System.Collections.Generic;
using System.Linq;
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    /// <summary>
    /// Base transversal zone. Its levels go down from Ztop, one every Spacing, and stop above the
    /// Ztop of the next zone of the same element (strictly), or at the element's Zbottom
    /// (inclusive) when no zone of the element lies below.
    /// </summary>
    [Serializable]
    public abstract class TransversalZone : ITransversalZone
    {
        // Levels closer than this to a limit are taken as on it.
        private const double ToleranceMeters = 1e-9;

        [NonSerialized()]
        private readonly ICageElement _parentCageElement;

        protected TransversalZone(ICageElement parentCageElement)
        {
            _parentCageElement = parentCageElement;
        }

        public Length Ztop { get; set; } = Length.Zero;

        public Length Spacing { get; set; } = Length.Zero;

        public ICageElement ParentCageElement => _parentCageElement;

        public ICage ParentCage => _parentCageElement?.ParentCage;

        /// <returns>the levels, sorted by descending level; empty when Ztop, Spacing or the
        /// element are not set (a zone without levels has Ztop as upper and lower level)</returns>
        public List<Length> GetTransversalLevels()
        {
            var res = new List<Length>();
            if (_parentCageElement == null || Double.IsNaN(Ztop.Meters) || Double.IsNaN(Spacing.Meters) || Spacing.Meters <= 0)
            {
                return res;
            }

            var nextZoneTop = GetNextZoneTop();
            int count;
            if (nextZoneTop.HasValue)
            {
                // strictly above the next zone: its own first level is at its Ztop
                count = (int)Math.Ceiling((Ztop.Meters - nextZoneTop.Value) / Spacing.Meters - ToleranceMeters);
            }
            else
            {
                var zbottom = _parentCageElement.Zbottom.Meters;
                if (Double.IsNaN(zbottom))
                {
                    return res;
                }
                count = (int)Math.Floor((Ztop.Meters - zbottom) / Spacing.Meters + ToleranceMeters) + 1;
            }

            for (var i = 0; i < count; i++)
            {
                res.Add(Ztop - Spacing * i);
            }

            return res;
        }

        public Length GetUpperTransversalLevel()
        {
            var levels = GetTransversalLevels();
            return levels.Count == 0 ? Ztop : levels[0];
        }

        public Length GetLowerTransversalLevel()
        {
            var levels = GetTransversalLevels();
            return levels.Count == 0 ? Ztop : levels[levels.Count - 1];
        }

        /// <summary>
        /// From Ztop to the lowest level; zero when the zone has no level.
        /// </summary>
        public Length GetHeight()
        {
            var levels = GetTransversalLevels();
            return levels.Count == 0 ? Length.Zero : Ztop - levels[levels.Count - 1];
        }

        public abstract Mass GetMass();

        public abstract Area GetTranversalAvailableSection();

        /// <summary>
        /// The highest Ztop, below this one, of the other zones of the same element; null when none.
        /// </summary>
        private double? GetNextZoneTop()
        {
            var cage = ParentCage;
            if (cage == null)
            {
                return null;
            }

            var tops = cage.GetSortedTransversalZones()
                .Where(x => !ReferenceEquals(x, this) && ReferenceEquals(x.ParentCageElement, _parentCageElement) && x.Ztop.Meters < Ztop.Meters)
                .Select(x => x.Ztop.Meters)
                .ToList();

            return tops.Count == 0 ? null : tops.Max();
        }
    }
}
