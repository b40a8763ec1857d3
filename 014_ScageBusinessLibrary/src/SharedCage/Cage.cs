/*
 * Generic base for a cage built from cage elements, each holding transversal zones and
 * longitudinal bars, plus a separate list of concreting columns. Adding or removing an element
 * triggers the derived class's ComputeBarPositions. Other queries walk the elements and their
 * zones or bars to find items at a level, to sum masses into totals and percentages, and to
 * measure the cage's top, height and average diameter. The derived class supplies the bar layout,
 * the average section and the steel-to-concrete ratio.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    public abstract class Cage<TCageElement, TTransversalZone, TLongitudinalBar> : ICage<TCageElement, TTransversalZone, TLongitudinalBar>
        where TCageElement : ICageElement<TTransversalZone, TLongitudinalBar>
        where TTransversalZone : class, ITransversalZone
        where TLongitudinalBar : ILongitudinalBar
    {
        #region Public Properties
        /// <summary>
        /// Created empty in the constructor; this class only exposes it and never reads it.
        /// </summary>
        public List<Length> PersonnalizedLevels { get; }

        /// <summary>
        /// Starts true; nothing in this class sets or resets it.
        /// </summary>
        public bool HasChanged { get; set; } = true;
        #endregion

        #region Constructors
        public Cage()
        {
            // All three lists are created here, so they are non-null for the whole life of the
            // cage.
            CageElementItemsProtected = new List<TCageElement>();
            ConcretingColumnItems = new List<IConcretingColumn>();
            PersonnalizedLevels = new List<Length>();
        }
        #endregion

        #region ICage Members
        public int IndexOfElement(TCageElement elementItem) => CageElementItemsProtected
            .IndexOf(elementItem);

        public void AddCageElement(TCageElement element)
        {
            this.CageElementItemsProtected.Add(element);
            // Runs after the list change so the recomputation sees the new element.
            this.ComputeBarPositions();
        }

        public void RemoveCageElement(TCageElement element)
        {
            // Removes the first equal entry only. An element that is not present leaves the list
            // as it was, yet positions are still recomputed.
            CageElementItemsProtected.Remove(element);
            this.ComputeBarPositions();
        }

        public TCageElement CurrentElementSelected { get; set; }

        /// <summary>
        /// Returns the same list instance, so callers that add or remove through it bypass
        /// ComputeBarPositions.
        /// </summary>
        public List<TCageElement> CageElementItems => CageElementItemsProtected;

        protected List<TCageElement> CageElementItemsProtected { get; }

        /// <returns>a list of transversal zones sorted out by the descending height of the top of the zone</returns>
        public List<ITransversalZone> GetSortedTransversalZones()
        {
            // Zones with a NaN Ztop or a NaN Spacing (read from a file) are left out, so the result can hold fewer
            // zones than the elements do.
            var res = new List<ITransversalZone>();
            this.CageElementItems.ForEach(x =>
                x.GetTransversalZoneItemsNotOrdered().ForEach(y =>
                        {
                            if (!Double.IsNaN(y.Ztop.Value))
                            {
                                if (!Double.IsNaN(y.Spacing.Value))
                                {
                                    res.Add(y);
                                }
                            }
                        }
                )
            );

            // OrderByDescending is stable, so zones with equal Ztop keep their element order.
            return new List<ITransversalZone>(res.OrderByDescending(n => n.Ztop.Meters));
        }

        /// <summary>
        /// Returns null when no zone covers atZ. Both bounds are inclusive, and the last match
        /// wins. Zones are visited by descending Ztop within an element, so with zones 10–6 m and
        /// 6–2 m, atZ 6 m returns the lower one.
        /// </summary>
        public ITransversalZone GetTransversalZoneAt(Length atZ)
        {
            ITransversalZone res = null;

            foreach (var currentElement in this.CageElementItems)
            {
                foreach (var currentZItem in currentElement.GetTransversalZoneItems())
                {
                    if (atZ > currentZItem.Ztop) continue;
                    if (atZ < (currentZItem.Ztop - currentZItem.GetHeight()))
                    {
                        continue;
                    }

                    res = currentZItem;
                }
            }

            return res;
        }

        public Mass GetTransversalBarsMass()
        {
            Mass res = Mass.Zero;

            foreach (var currentElement in this.CageElementItems)
            {
                foreach (var transversalZone in currentElement.GetTransversalZoneItems())
                {
                    res = res + transversalZone.GetMass();
                }
            }
            return res;
        }

        /// <summary>
        /// Percentage of the cage mass carried by transversal bars; for example, 20 kg of 80 kg
        /// gives 25.
        /// </summary>
        public double GetCageTransversalMassRatio()
        {
            Mass total = this.GetMass();

            Mass transversal = this.GetTransversalBarsMass();

            return (transversal / total) * 100;

        }

        /// <summary>
        /// Supplied by the derived cage type.
        /// </summary>
        public abstract double SteelConcreteRatio { get; }

        /// <summary>
        /// Lists each zoned element's highest zone top in element order. Because zoneless elements
        /// are skipped, position i in the result need not be element i.
        /// </summary>
        public List<Length> GetTransversalMaximums()
        {
            var res = new List<Length>();

            for (var index = 0; index < this.CageElementItemsProtected.Count; index++)
            {
                var currentElementItem = this.CageElementItemsProtected[index];

                var currentLevel = currentElementItem.GetTransversalMaximumLevel();

                // Elements without transversal zones are skipped.
                if (currentElementItem.GetTransversalZoneItemsNotOrdered().Count > 0)
                {
                    res.Add(currentLevel);
                }
            }

            return res;
        }

        /// <summary>
        /// Same as GetTransversalMaximums but with each zoned element's lowest transversal level.
        /// </summary>
        public List<Length> GetTransversalMinimums()
        {
            var res = new List<Length>();

            for (var index = 0; index < this.CageElementItemsProtected.Count; index++)
            {
                var currentElementItem = this.CageElementItemsProtected[index];

                var currentLevel = currentElementItem.GetTransversalMinimumLevel();

                if (currentElementItem.GetTransversalZoneItemsNotOrdered().Count > 0)
                {
                    res.Add(currentLevel);
                }
            }

            return res;
        }

        /// <summary>
        /// A bar is included when atZ lies within its Zbottom to Ztop range, ends included.
        /// </summary>
        public List<TLongitudinalBar> GetLongitudinalBarAt(Length atZ)
        {
            var res = new List<TLongitudinalBar>();
            foreach (var currentElement in this.CageElementItems)
            {
                foreach (var currentZItem in currentElement.GetLongitudinalBarItems())
                {
                    if (atZ > currentZItem.Ztop || atZ < currentZItem.Zbottom)
                    {
                        continue;
                    }

                    res.Add(currentZItem);
                }
            }

            return res;
        }

        /// <summary>
        /// Overlap test with ends included, so a bar from 5 m to 8 m is returned for zTop 10 m and
        /// zBottom 8 m. It expects zTop not below zBottom.
        /// </summary>
        public List<TLongitudinalBar> GetLongitudinalBarBetween(Length zTop, Length zBottom)
        {
            var res = new List<TLongitudinalBar>();

            foreach (var currentElement in this.CageElementItems)
            {
                foreach (var currentZItem in currentElement.GetLongitudinalBarItems())
                {
                    if (zTop < currentZItem.Zbottom)
                    {
                        continue;
                    }

                    if (zBottom > currentZItem.Ztop)
                    {
                        continue;

                    }

                    res.Add(currentZItem);
                }
            }

            return res;
        }

        public Mass GetLongitudinalBarsMass()
        {
            Mass res = Mass.Zero;

            foreach (var currentElement in this.CageElementItems)
            {
                foreach (var currentBarItem in currentElement.GetLongitudinalBarItems())
                {
                    res = res + currentBarItem.GetMass();
                }
            }


            return res;
        }

        /// <summary>
        /// Percentage of the cage mass carried by longitudinal bars, computed like the transversal
        /// ratio.
        /// </summary>
        public double GetCageLongitudinalMassRatio()
        {
            Mass total = this.GetMass();

            Mass longitudinal = this.GetLongitudinalBarsMass();

            return (longitudinal / total) * 100;
        }

        /// <summary>
        /// Sums the element masses only; concreting columns add nothing.
        /// </summary>
        public Mass GetMass()
        {

            Mass res = Mass.Zero;
            foreach (ICageElement current in this.CageElementItems)
            {
                res = res + current.GetMass();
            }
            return res;

        }

        /// <summary>
        /// Span from the highest top to the lowest bottom over elements and their longitudinal
        /// bars, with transversal zones not considered. For example, an element from 0 to −10 m
        /// with a bar topped at 1 m gives 11 m.
        /// </summary>
        public Length GetHeight()
        {
            if ((CageElementItems == null) || (CageElementItems.Count == 0))
                return Length.Zero;
            // Extreme seeds so the first element's levels always replace them.
            Length highestLevel = Length.FromMeters(double.MinValue);
            Length theLowestLevel = Length.FromMeters(double.MaxValue);
            // Compared in meters: a level in another unit would convert the ±double.MaxValue seeds
            // to an infinity, which UnitsNet 5 refuses.
            foreach (var current in CageElementItems)
            {
                if (current.Ztop.Meters > highestLevel.Meters)
                    highestLevel = current.Ztop;
                if (current.Zbottom.Meters < theLowestLevel.Meters)
                    theLowestLevel = current.Zbottom;
                foreach (var custar in current.GetLongitudinalBarItems())
                {
                    if (custar.Ztop.Meters > highestLevel.Meters)
                        highestLevel = custar.Ztop;
                    if (custar.Zbottom.Meters < theLowestLevel.Meters)
                        theLowestLevel = custar.Zbottom;
                }
            }
            return highestLevel - theLowestLevel;
        }

        /// <summary>
        /// Uses only element tops, unlike GetHeight, so a bar rising above its element is ignored
        /// here.
        /// </summary>
        public Length GetZTop()
        {
            if ((CageElementItems == null) || (CageElementItems.Count == 0))
                return Length.Zero;
            Length highestLevel = Length.FromMeters(double.MinValue);
            foreach (var current in CageElementItems)
            {
                if (current.Ztop.Meters > highestLevel.Meters)
                    highestLevel = current.Ztop;
            }
            return highestLevel;
        }

        /// <summary>
        /// Diameter of a circle with the average section area, d = √(4A/π); for example, A = 0.7854
        /// m² gives about 1 m.
        /// </summary>
        public Length GetAverageDiameter() => Length.FromMeters(System.Math.Sqrt(this.GetAverageSection().SquareMeters * 4 / System.Math.PI));

        #endregion
        #region IConcretingColumn Manager

        /// <summary>
        /// Adding or removing columns does not trigger ComputeBarPositions.
        /// </summary>
        public List<IConcretingColumn> ConcretingColumnItems { get; }

        public void AddConcretingColumn(IConcretingColumn column) => this.ConcretingColumnItems.Add(column);


        public void RemoveConcretingColumn(IConcretingColumn column) => this.ConcretingColumnItems.Remove(column);


        #endregion

        #region Abstract Methods

        /// <summary>
        /// Called after every element add or remove; derived classes lay out the bars here.
        /// </summary>
        public abstract void ComputeBarPositions();

        /// <summary>
        /// Feeds GetAverageDiameter.
        /// </summary>
        protected abstract Area GetAverageSection();
        #endregion
    }
}
