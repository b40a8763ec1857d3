// Stand-in for the outside package Unity.ServiceLocation (not served here): CommonServiceLocator over a Unity container.
using CommonServiceLocator;

namespace Unity.ServiceLocation;

/// <summary>
/// An <see cref="IServiceLocator"/> that resolves through one Unity container; a key is the name of a named registration.
/// </summary>
public class UnityServiceLocator : ServiceLocatorImplBase
{
    private readonly IUnityContainer container;

    public UnityServiceLocator(IUnityContainer container)
    {
        this.container = container ?? throw new ArgumentNullException(nameof(container));
    }

    protected override object DoGetInstance(Type serviceType, string key)
    {
        return container.Resolve(serviceType, key);
    }

    protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
    {
        return container.ResolveAll(serviceType);
    }
}
