/*
 * Declares what each connector supplies: the two HASP features and objects, the vendor code and a
 * memory read returning text.
 */
using Aladdin.HASP;

namespace Hasp4KRea.Connectors
{
    internal interface IHasp4KreaConnector
    {
        HaspFeature MainProgramFeature { get; }
        HaspFeature DoubleRideauFeature { get; }
        Hasp MainProgramHaspObject { get; }
        Hasp DoubleRideauHaspObject { get; }
        string VendorCode { get; }
        string ReadMemory();
    }
}
