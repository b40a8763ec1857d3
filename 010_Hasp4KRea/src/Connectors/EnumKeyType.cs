/*
 * Lists the two key kinds, Usb and SoftKey.
 */
namespace Hasp4KRea.Connectors
{
    public enum EnumKeyType
    {
        Usb,
        SoftKey
    };
}
