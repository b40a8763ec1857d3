using Providers.Licensing;

namespace Tests.Providers;

public class LicenceTests
{
    /// <summary>
    /// With no dongle the login finds no licence, reports why, and every check refuses.
    /// </summary>
    [Fact]
    public void LoginWithoutKeyRefuses()
    {
        ProvidersLocator.Install();
        var provider = new LicenceProvider();

        var error = provider.LogIn();

        Assert.False(string.IsNullOrEmpty(error));
        Assert.False(provider.IsLoggedScage);
        Assert.Empty(provider.Licences ?? new());
    }
}
