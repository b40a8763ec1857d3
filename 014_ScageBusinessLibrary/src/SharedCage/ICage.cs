/*
 * Declares a reinforcement cage in two layers: a view without element types, with personalized
 * levels, concreting columns, masses, ratios, height and the transversal zones of the whole cage,
 * and a generic view that adds indexed, typed cage elements, the selected element and the
 * longitudinal bars found at a level or between two levels. Code that needs only totals or levels
 * can hold the plain ICage.
 */
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    /// <summary>
    /// A cage seen without its element types: the members that do not depend on them.
    /// </summary>
    public interface ICage
    {
        List<Length> PersonnalizedLevels { get; }

        bool HasChanged { get; set; }

        double SteelConcreteRatio { get; }

        List<IConcretingColumn> ConcretingColumnItems { get; }

        void AddConcretingColumn(IConcretingColumn column);

        void RemoveConcretingColumn(IConcretingColumn column);

        /// <summary>
        /// TransversalZone filters this list by element and Ztop to find where its own levels stop,
        /// so a zone left out of it changes the levels of another zone.
        /// </summary>
        List<ITransversalZone> GetSortedTransversalZones();

        ITransversalZone GetTransversalZoneAt(Length atZ);

        Mass GetTransversalBarsMass();

        double GetCageTransversalMassRatio();

        List<Length> GetTransversalMaximums();

        List<Length> GetTransversalMinimums();

        Mass GetLongitudinalBarsMass();

        double GetCageLongitudinalMassRatio();

        Mass GetMass();

        Length GetHeight();

        Length GetZTop();

        Length GetAverageDiameter();

        void ComputeBarPositions();
    }

    /// <summary>
    /// A cage made of ordered cage elements, each holding transversal zones and longitudinal bars.
    /// </summary>
    public interface ICage<TCageElement, TTransversalZone, TLongitudinalBar> : ICage
        where TCageElement : ICageElement<TTransversalZone, TLongitudinalBar>
        where TTransversalZone : class, ITransversalZone
        where TLongitudinalBar : ILongitudinalBar
    {
        int IndexOfElement(TCageElement elementItem);

        void AddCageElement(TCageElement element);

        void RemoveCageElement(TCageElement element);

        TCageElement CurrentElementSelected { get; set; }

        List<TCageElement> CageElementItems { get; }

        List<TLongitudinalBar> GetLongitudinalBarAt(Length atZ);

        /// <summary>
        /// Takes the upper level first, then the lower one.
        /// </summary>
        List<TLongitudinalBar> GetLongitudinalBarBetween(Length zTop, Length zBottom);
    }
}
