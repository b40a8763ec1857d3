using ScageBusinessLibrary.Wall;
using ScageBusinessLibrary.Results;

namespace KernelScage.Rectangular
{
    class AvailableSteelSections : IAvailableSteelSections
    {
        /// <summary>
        /// Gets or sets the steel positions
        /// </summary>
        public ISteelPositions Positions { get; set; }

        /// <summary>
        /// Gets or sets the equivalent metric diameters available list
        /// </summary>
        public IEquivalentDiametersSet EquivalentDiametersSet { get; set; }

        /// <summary>
        /// Gets or sets the steel sections available list
        /// </summary>
        public ISteelSectionsSet SteelSectionsSet { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AvailableSteelSections"/> class
        /// </summary>
        public AvailableSteelSections()
        {
            // Both sets are created here so a new instance never exposes them as null; Positions
            // is left unset.
            EquivalentDiametersSet = new EquivalentDiametersSet();
            SteelSectionsSet = new SteelSectionsSet();
        }
    }
}
