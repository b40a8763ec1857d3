using System;
using System.Globalization;
using UnitsNet;

namespace ScageBusinessLibrary.Wall;

/// <summary>
/// Concrete class. The stress and strain parameters follow EN 1992-1-1 Table 3.1 from Fck:
/// constant up to 50 MPa, reduced above.
/// </summary>
[Serializable]
public class Concrete : IConcrete
{
    /// <summary>
    /// Strength classes of EN 1992-1-1 Table 3.1, offered when a concrete is chosen.
    /// </summary>
    public static IEnumerable<string> ConcreteClassesNames { get; } = new[]
    {
        "C12/15", "C16/20", "C20/25", "C25/30", "C30/37", "C35/45", "C40/50", "C45/55",
        "C50/60", "C55/67", "C60/75", "C70/85", "C80/95", "C90/105"
    };

    private string _concreteName = "C30/37";

    /// <summary>
    /// Choosing a class sets its Fck, the first number of its name ("C30/37": 30 MPa).
    /// </summary>
    public string ConcreteName
    {
        get => _concreteName;
        set
        {
            _concreteName = value;
            if (double.TryParse(value?.TrimStart('C').Split('/')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var fck))
            {
                Fck = Pressure.FromMegapascals(fck);
            }
        }
    }

    public Pressure Fck { get; set; } = Pressure.FromMegapascals(30);

    private double FckAbove50 => Math.Max(0, Fck.Megapascals - 50);

    private double HighStrengthTerm => Math.Pow((90 - Fck.Megapascals) / 100, 4);

    /// <summary>
    /// Ultimate strain of the parabola-rectangle diagram: 0.0035 up to C50.
    /// </summary>
    public double EpsilonCu2 => Fck.Megapascals <= 50 ? 3.5e-3 : (2.6 + 35 * HighStrengthTerm) * 1e-3;

    /// <summary>
    /// Strain at the peak of the parabola: 0.002 up to C50.
    /// </summary>
    public double EpsilonC2 => Fck.Megapascals <= 50 ? 2.0e-3 : (2.0 + 0.085 * Math.Pow(FckAbove50, 0.53)) * 1e-3;

    /// <summary>
    /// Exponent of the parabola: 2 up to C50.
    /// </summary>
    public double N => Fck.Megapascals <= 50 ? 2.0 : 1.4 + 23.4 * HighStrengthTerm;

    /// <summary>
    /// Strength factor of the rectangular diagram: 1 up to C50.
    /// </summary>
    public double Eta => 1.0 - FckAbove50 / 200;

    /// <summary>
    /// Height factor of the rectangular diagram: 0.8 up to C50.
    /// </summary>
    public double Lambda => 0.8 - FckAbove50 / 400;
}
