/*
 * UlsFctd and UlsAccFctd pressures, inherited by IConcreteDesign as read-only values.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Wall;
public interface IFctdPair
{
    Pressure UlsFctd { get; }
    Pressure UlsAccFctd { get; }
}
