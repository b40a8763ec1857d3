/*
 * Sort order for lists; Inertia's Description is InertiaMoment, unlike its name.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile;

public enum HzmSortType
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
