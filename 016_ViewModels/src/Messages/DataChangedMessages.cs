using CommunityToolkit.Mvvm.Messaging.Messages;
using ViewModels.ViewModel;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when <see cref="DesignPhaseData"/> changes specifically.
    /// </summary>
    /// <remarks>
    /// Sent by <see cref="IPhaseCalculationViewModel"/> when users modify design phase data.
    /// Handled by <see cref="BizeViewModel"/> to refresh section visualizations and charts.
    /// </remarks>
    public class DataChangedCalculatorMessage { }
    /// <summary>
    /// Message sent when <see cref="CalculationResult"/> changes specifically.
    /// </summary>
    /// <remarks>
    /// Sent by <see cref="IPhaseCalculationViewModel"/> when users modify design phase data.
    /// Handled by <see cref="BizeViewModel"/> to refresh section visualizations and charts.
    /// </remarks>
    public class DataChangedCalculationDetailsMessage { }
}
