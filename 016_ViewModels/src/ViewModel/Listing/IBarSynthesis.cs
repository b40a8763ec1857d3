/*
 * Declares one bar summary row: a name plus linear mass, total length and total mass as UnitsNet
 * quantities, each also given as read-only text.
 */
using UnitsNet;

namespace ViewModels.ViewModel.Listing
{
    public interface IBarSynthesis
    {
        string Name { get; set; }
        Mass LinearMass { get; set; }
        Length TotalLength { get; set; }
        Mass TotalMass { get; set; }
        string LinearMassText { get; }
        string TotalLengthText { get; }
        string TotalMassText { get; }
    }
}
