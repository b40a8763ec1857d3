/*
 * Concrete material: settable name and characteristic strength Fck as a UnitsNet Pressure, with
 * read-only EpsilonCu2, EpsilonC2, N, Eta and Lambda.
 */
using SydeNo.ModelUtils;
using UnitsNet;

namespace ScageBusinessLibrary.Wall;
public interface IConcrete
{
    string ConcreteName { get; set; }

    /// <summary>
    /// Concrete characteristic compressive strength (Fck)
    /// </summary>
    Pressure Fck { get; set; }

    double EpsilonCu2 { get; }
    double EpsilonC2 { get; }
    double N { get; }
    double Eta { get; }
    double Lambda  { get; }
}
