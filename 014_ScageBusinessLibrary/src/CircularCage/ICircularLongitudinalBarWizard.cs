/*
 * Settings used to create circular longitudinal bars: a bar type, an integer N, a position length
 * and an angle AlphaZero, with a copy method.
 */
using ScageBusinessLibrary.SharedCage;
using UnitsNet;

namespace ScageBusinessLibrary.CircularCage;

public interface ICircularLongitudinalBarWizard
{
    IBarType BarType { get; set; }
    int N { get; set; }
    Length Position { get; set; }
    Angle AlphaZero { get; set; }
    
    ICircularLongitudinalBarWizard GetCopy();
}
