/*
 * Read-only key details: HaspId, IpHost, key type, Local flag and NetHaspType.
 */
namespace SydeNo.Licence;

public interface ISessionInfo
{
    string HaspId { get; }

    string IpHost { get; }

    EnumKeyType KeyType { get; }

    bool Local { get; }

    int NetHaspType { get; }
}
