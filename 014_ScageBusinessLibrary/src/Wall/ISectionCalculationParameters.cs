using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results;
using UnitsNet;
using EnumBendingMode = ScageBusinessLibrary.Phasage.EnumBendingMode;

namespace ScageBusinessLibrary.Wall
{
    /// <summary>
    /// Interface representing common parameters for section calculations.
    /// </summary>
    public interface ISectionCalculationParameters : IDesignParameters
    {
        /// <summary>
        /// Gets or sets the load section associated with the calculation.
        /// </summary>
        ILoadsSection LoadSection { get; set; }

        /// <summary>
        /// Gets or sets the bending mode used in the calculation.
        /// </summary>
        EnumBendingMode BendingMode { get; set; }

        /// <summary>
        /// Gets or sets the limit state used in the calculation.
        /// </summary>
        EnumLimitState LimitState { get; set; }

        /// <summary>
        /// Gets or sets the first steel position.
        /// </summary>
        ISteelPositions SteelPositionModule1 { get; set; }

        /// <summary>
        /// Gets or sets the maximum stress on the left side of the service limit state.
        /// </summary>
        Pressure SlsSigmaLeft { get; set; }

        /// <summary>
        /// Gets or sets the maximum stress on the right side of the service limit state.
        /// </summary>
        Pressure SlsSigmaRight { get; set; }

        /// <summary>
        /// Gets or sets the practical sections of steel set.
        /// </summary>
        ISteelSectionsSet PracticalSteelSectionsSet { get; set; }

        /// <summary>
        /// Gets or sets the maximum crack width on the left side of the service limit state.
        /// </summary>
        Length WkMaxLeft { get; set; }

        /// <summary>
        /// Gets or sets the maximum crack width on the right side of the service limit state.
        /// </summary>
        Length WkMaxRight { get; set; }

        /// <summary>
        /// Gets or sets the parameters related to crack opening inputs.
        /// </summary>
        ICrackOpeningInputParameters CrackOpeningInputParameters { get; set; }
    }

}
