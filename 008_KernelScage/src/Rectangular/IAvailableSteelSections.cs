using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Wall;

namespace KernelScage.Rectangular;

/// <summary>
/// Represents the stirrups database interface.
/// </summary>
internal interface IAvailableSteelSections
{
    /// <summary>
    /// Represents a set of equivalent diameters.
    /// </summary>
    /// <value>
    /// The set of equivalent diameters.
    /// </value>

    IEquivalentDiametersSet EquivalentDiametersSet { get; set; }

    /// <summary>
    /// Gets or sets the positions of the steel.
    /// </summary>
    /// <value>
    /// The positions of the steel.
    /// </value>
    ISteelPositions Positions { get; set; }

    /// <summary>
    /// Gets or sets the set of steel sections.
    /// </summary>
    /// <value>
    /// The set of steel sections.
    /// </value>
    ISteelSectionsSet SteelSectionsSet { get; set; }
}
