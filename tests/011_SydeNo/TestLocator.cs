using CommonServiceLocator;
using SydeNo.Logging;

namespace Tests.SydeNo;

/// <summary>
/// A service locator holding only a logger that keeps its messages, for code that logs through
/// ServiceLocator.Current.
/// </summary>
public sealed class TestLocator : ServiceLocatorImplBase, ILoggerService
{
    public List<string> Messages { get; } = new();

    public static TestLocator Install()
    {
        var locator = new TestLocator();
        ServiceLocator.SetLocatorProvider(() => locator);
        return locator;
    }

    protected override object DoGetInstance(Type serviceType, string key)
        => serviceType == typeof(ILoggerService) ? this : throw new ActivationException(serviceType.Name);

    protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        => serviceType == typeof(ILoggerService) ? new object[] { this } : Array.Empty<object>();

    public void Info(string message) { lock (Messages) Messages.Add(message); }
    public void Error(string message) { lock (Messages) Messages.Add(message); }
    public void Debug(string message) { lock (Messages) Messages.Add(message); }
}
