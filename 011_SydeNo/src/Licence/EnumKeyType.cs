/*
 * Two key types, Usb and SoftKey, returned by ISessionInfo.KeyType.
 */
namespace SydeNo.Licence;

public enum EnumKeyType
{
    Usb,
    SoftKey
}
