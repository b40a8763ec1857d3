/*
 * Declares a cage element, a numbered stretch of a cage between Ztop and Zbottom with level and
 * mass queries. It also declares a generic form that holds typed transversal zones and
 * longitudinal bars, adds and removes them, finds the zone at a level and keeps the currently
 * selected zone and bar.
 */
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    /// <summary>
    /// A cage element seen without its bar types.
    /// </summary>
    public interface ICageElement : ICageChild
    {
        Length Ztop { get; set; }

        /// <summary>
        /// TransversalZone stops the levels of the lowest zone of the element at this level,
        /// inclusive, and gives no levels when it is NaN.
        /// </summary>
        Length Zbottom { get; set; }

        int Number { get; set; }

        Length GetUpperLevel();

        Length GetLowerLevel();

        Length GetTransversalZoneHeight(ITransversalZone transversalZone);

        Length GetTransversalMaximumLevel();

        Length GetTransversalMinimumLevel();

        Mass GetMass();
    }

    /// <summary>
    /// A cage element holding transversal zones and longitudinal bars between Ztop and Zbottom.
    /// </summary>
    public interface ICageElement<TTransversalZone, TLongitudinalBar> : ICageElement
        where TTransversalZone : class, ITransversalZone
        where TLongitudinalBar : ILongitudinalBar
    {
        TTransversalZone CurrentTransversalZoneSelected { get; set; }

        TLongitudinalBar CurrentLongitudinalBarSelected { get; set; }

        /// <summary>
        /// CircularDesignParameters passes true for a newly built bar and false for a copied one.
        /// </summary>
        void AddLongitudinalBar(TLongitudinalBar longitudinalBar, bool setDimensions);

        void RemoveLongitudinalBar(TLongitudinalBar longitudinalBar);

        List<TLongitudinalBar> GetLongitudinalBarItems();

        TTransversalZone FindTransversalZoneAtLevel(Length level);

        List<TTransversalZone> GetTransversalZoneItems();

        List<TTransversalZone> GetTransversalZoneItemsNotOrdered();

        void AddTransversalZone(TTransversalZone transversalZone);

        void RemoveTransversalZone(TTransversalZone transversalZone);
    }
}
