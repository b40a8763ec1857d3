/*
 * Same four sort orders and Descriptions as HzmSortType, so integer values match.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile;
public enum SheetPileSortType
{
    [Description("Catalog")]
    Catalog,
    [Description("Weight")]
    Weight,
    [Description("SectionModulus")]
    SectionModulus,
    [Description("InertiaMoment")]
    Inertia
}
