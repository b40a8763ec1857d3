using System;
using System.Collections.Generic;
using System.Linq;
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    /// <summary>
    /// Base element holding unordered transversal zones and longitudinal bars between Ztop and
    /// Zbottom.
    /// </summary>
    public abstract class CageElement<TTransversalZone, TLongitudinalBar> : ICageElement<TTransversalZone, TLongitudinalBar>
        where TTransversalZone : class, ITransversalZone
        where TLongitudinalBar : ILongitudinalBar
    {
        #region Private fields
        [NonSerialized()]
        private readonly ICage _parentCage;
        protected readonly List<TTransversalZone> _transversalZoneItems;     //not ordered
        protected readonly List<TLongitudinalBar> _longitudinalBarItems;
        #endregion

        #region Public Properties
        public Length Ztop { get; set; } = Length.Zero;

        public Length Zbottom { get; set; } = Length.Zero;
        #endregion

        #region Constructors
        /// <summary>
        /// ParentCage is null when instanciate but Add to parent cage when used.
        /// </summary>
        public CageElement(ICage parentCage)
        {
            _parentCage = parentCage;
            _transversalZoneItems = new List<TTransversalZone>();
            _longitudinalBarItems = new List<TLongitudinalBar>();
        }
        #endregion

        #region ICageElement members

        /// <summary>
        /// ParentCage is null when instanciate but Add to parent cage when used.
        /// </summary>
        public ICage ParentCage => _parentCage;

        /// <summary>
        /// Current element selected in TransversalZoneItems. Must be updated by the UI
        /// </summary>
        public TTransversalZone CurrentTransversalZoneSelected { get; set; }

        public TLongitudinalBar CurrentLongitudinalBarSelected { get; set; }


        /// <summary>
        /// Number of the element: a number greater than 0.
        /// The elements are numbered start from 1 at the good querying
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Add a LongitudinalBar to the CageElement
        /// </summary>
        public void AddLongitudinalBar(TLongitudinalBar longitudinalBar, bool setDimensions)
        {
            // With setDimensions the bar takes this element's current levels. Later changes to the
            // element do not move it.
            if (setDimensions)
            {
                longitudinalBar.Ztop = this.Ztop;
                longitudinalBar.Zbottom = this.Zbottom;
            }

            _longitudinalBarItems.Add(longitudinalBar);
        }

        /// <summary>
        /// Remove a LongitudinalBar to the CageElement
        /// </summary>
        public void RemoveLongitudinalBar(TLongitudinalBar longitudinalBar) => _longitudinalBarItems.Remove(longitudinalBar);

        /// <summary>
        /// Returns a copy, so changes to the result leave the element unchanged.
        /// </summary>
        public List<TLongitudinalBar> GetLongitudinalBarItems() => new List<TLongitudinalBar>(_longitudinalBarItems);

        /// <summary>
        /// The top level of the element
        /// </summary>
        public Length GetUpperLevel()
        {
            // Takes the highest of Ztop, the bar tops, and the first transversal level of each
            // zone that has levels.
            var upperLevel = Ztop;
            foreach (var current in _longitudinalBarItems)
            {
                if (current.Ztop > upperLevel)
                    upperLevel = current.Ztop;
            }
            foreach (var current in _transversalZoneItems)
            {
                var tranvLevels = current.GetTransversalLevels();
                if (tranvLevels.Count > 0 && tranvLevels[0] > upperLevel)
                    upperLevel = tranvLevels[0];
            }
            return upperLevel;
        }

        /// <summary>
        /// Lower level of the element
        /// </summary>
        public Length GetLowerLevel()
        {
            // Looks only at the bars. Transversal zones never lower this level, unlike
            // GetUpperLevel.
            var lowerLevel = Zbottom;
            foreach (var current in _longitudinalBarItems)
            {
                if (current.Zbottom < lowerLevel)
                    lowerLevel = current.Zbottom;
            }
            return lowerLevel;
        }
        /// <summary>
        /// Height of the transversal zone included in the cage element
        /// </summary>
        /// <param name="transversalZone">the transversal zone  concerned</param>
        /// <returns>the Height of the transversal zone</returns>
        public Length GetTransversalZoneHeight(ITransversalZone transversalZone)
        {
            // Zones of another type, or zones not held by this element, measure zero.
            if (transversalZone is not TTransversalZone innerTransversalZone)
            {
                return Length.Zero;
            }
            if (this._transversalZoneItems.IndexOf(innerTransversalZone) == -1)
            {
                return Length.Zero;
            }
            Length upperLevel = transversalZone.GetUpperTransversalLevel();
            Length lowerLevel = transversalZone.GetLowerTransversalLevel();
            return Length.FromMeters(System.Math.Abs(upperLevel.Meters - lowerLevel.Meters));
        }

        /// <summary>
        /// finds a transversal zone which contains the level at parameter
        /// </summary>
        public TTransversalZone FindTransversalZoneAtLevel(Length level)
        {
            foreach (TTransversalZone currentTransversalZone in GetTransversalZoneItems())
            {
                Length upperLevel = currentTransversalZone.GetUpperTransversalLevel();
                Length lowerLevel = currentTransversalZone.GetLowerTransversalLevel();
                // The upper bound is inclusive and the lower bound exclusive, so a level on a
                // boundary belongs to the zone below it. Zones are searched from the top down and
                // the first match is returned.
                if ((level <= upperLevel) && (level > lowerLevel))
                    return currentTransversalZone;
            }
            return null;
        }
        /// <summary>
        /// get a list of the TransversalZoneItems
        /// </summary>
        /// <returns>a List of TransversalZoneItems sorted by descending Ztop</returns>
        public List<TTransversalZone> GetTransversalZoneItems()
        {
            return new List<TTransversalZone>(this._transversalZoneItems.OrderByDescending(n => n.Ztop.Meters));
        }

        /// <summary>
        /// Returns the live list, not a copy. Changes through it skip ComputeBarPositions.
        /// </summary>
        public List<TTransversalZone> GetTransversalZoneItemsNotOrdered() => this._transversalZoneItems;


        /// <summary>
        /// Add a TransversalZone to the CageElement
        /// </summary>
        public void AddTransversalZone(TTransversalZone transversalZone)
        {
            this._transversalZoneItems.Add(transversalZone);
            // ParentCage must be set. A null parent throws here, while AddLongitudinalBar has no
            // such need.
            this.ParentCage.ComputeBarPositions();
        }

        /// <summary>
        /// Remove TransversalZone from a CageElement
        /// </summary>
        public void RemoveTransversalZone(TTransversalZone transversalZone)
        {
            _transversalZoneItems.Remove(transversalZone);
            this.ParentCage.ComputeBarPositions();
        }

        /// <summary>
        /// The maximum z level of the transversal zones included in the cage element
        /// </summary>
        public Length GetTransversalMaximumLevel()
        {
            // Returns zero with no zones (UnitsNet 5 takes no NaN). The cage-level maximum and
            // minimum queries skip elements without zones.
            if ((_transversalZoneItems == null) || (_transversalZoneItems.Count == 0))
            {
                return Length.Zero;
            }

            var res = _transversalZoneItems.Max(x => x.Ztop); 
            return res;
        }

        public Length GetTransversalMinimumLevel()
        {

            if ((_transversalZoneItems == null) || (_transversalZoneItems.Count == 0))
            {
                return Length.Zero;
            }

            // The minimum uses the lower transversal level, while the maximum uses Ztop.
            var res = _transversalZoneItems.Min(x => x.GetLowerTransversalLevel());
            return res;
        }
        #endregion

        #region abstract methods
        /// <summary>
        /// The mass of the rebars included in the cage element
        /// </summary>
        public abstract Mass GetMass();
        #endregion
    }
}
