using CommunityToolkit.Mvvm.Messaging.Messages;
using System.Linq;
using ViewModels.ViewModel.Calculator;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent from <see cref="ViewModels.ViewModel.Calculator.IConcreteCalculatorViewModel"/> when its underlying data
    /// change specifically.
    /// </summary>
    /// <remarks>
    /// Sent by <see cref="IConcreteCalculatorViewModel"/> when users modify design phase data.
    /// Handled by <see cref="BizeViewModel"/> to update its opinion depending on the change in the calculator. 
    /// </remarks>
    public class ConcreteCalculatorDataChangedMessage
    {
        /// <summary>
        /// Gets the <see cref="IConcreteCalculatorViewModel"/>, the concrete calculator that changed the value.
        /// </summary>
        public IConcreteCalculatorViewModel ConcreteCalculatorViewModel { get; }
        /// <summary>
        /// Initializes a new instance of the ConcreteCalculatorDataChangedMessage class.
        /// </summary>
        /// <param name="calculator">The concrete calculator that update its data.</param>
        public ConcreteCalculatorDataChangedMessage(IConcreteCalculatorViewModel calculator) { ConcreteCalculatorViewModel = calculator; }
    }
}
