using CommunityToolkit.Mvvm.Messaging.Messages;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when a calculation launching is requested.
    /// </summary>
    /// <remarks>
    /// Sent by <see cref="IBizeTabViewModel"/> when users click <c>Run</c> commands can be handled to trigger the use of the calculator to the right type of computation.
    /// </remarks>
    public class LaunchCalculationMessage
    {
        /// <summary>
        /// Gets the object type that define the type of calculation to start as well as the value to setup before specifically <see cref="IPhaseCalculationViewModel"/>.
        /// </summary>
        public CalculationType CalculationType { get; }

        /// <summary>
        /// Initializes a new instance of the LaunchCalculationMessage class.
        /// </summary>
        /// <param name="calculationType">The calculation type to launch.</param>
        public LaunchCalculationMessage(CalculationType calculationType) => CalculationType = calculationType;
    }
}
