using Hasp4Krea;
using Hasp4KRea.Connectors;

namespace Tests.Hasp4KRea;

/// <summary>
/// The other program's dongle login (010) with the dongle SDK stand-in, which finds no key: the
/// licence check stays in force and refuses.
/// </summary>
public class Hasp4KReaConnectTests
{
    [Fact]
    public void LogIn_WithoutAKey_IsRefused()
    {
        var connect = new Hasp4KReaConnect();

        Assert.False(connect.LogINLegacy(ModeConnexion.Monoposte, ScopeConnexion.LocalOnly));
        Assert.False(connect.IsLoggedIn);
        Assert.Equal("HaspNotFound", connect.Status);
        Assert.Null(connect.SessionInfos);
        Assert.Empty(connect.GetAvailableProducts());
    }
}
