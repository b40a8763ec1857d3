using CommonServiceLocator;
using SydeNo.Logging;

namespace Tests.SydeNo;

/// <summary>
/// A service locator holding only a logger that keeps its messages, for code that logs through
/// ServiceLocator.Current.
/// </summary>
public sealed class TestLocator : ServiceLocatorImplBase, ILoggerService
{
    private readonly List<string> _messages = new();

    public List<string> Messages { get { lock (_messages) return _messages.ToList(); } }

    private static readonly TestLocator Shared = new();

    /// <summary>
    /// One instance for every test, so tests running side by side log to the same place.
    /// </summary>
    public static TestLocator Install()
    {
        ServiceLocator.SetLocatorProvider(() => Shared);
        return Shared;
    }

    protected override object DoGetInstance(Type serviceType, string key)
        => serviceType == typeof(ILoggerService) ? this : throw new ActivationException(serviceType.Name);

    protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        => serviceType == typeof(ILoggerService) ? new object[] { this } : Array.Empty<object>();

    public void Info(string message) { lock (_messages) _messages.Add(message); }
    public void Error(string message) { lock (_messages) _messages.Add(message); }
    public void Debug(string message) { lock (_messages) _messages.Add(message); }
}
