// Stand-in for the outside package Unity.ServiceLocation (not served here): CommonServiceLocator over a Unity container.
using CommonServiceLocator;

namespace Unity.ServiceLocation;

/// <summary>
/// An <see cref="IServiceLocator"/> that resolves through one Unity container; a key is the name of a named registration.
/// </summary>
public class UnityServiceLocator : ServiceLocatorImplBase, IDisposable
{
    private IUnityContainer container;

    public UnityServiceLocator(IUnityContainer container)
    {
        this.container = container ?? throw new ArgumentNullException(nameof(container));
        container.RegisterInstance<IServiceLocator>(this, new Lifetime.ExternallyControlledLifetimeManager());
    }

    protected override object DoGetInstance(Type serviceType, string key)
    {
        if (container == null) throw new ObjectDisposedException(nameof(UnityServiceLocator));
        return container.Resolve(serviceType, key);
    }

    protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
    {
        if (container == null) throw new ObjectDisposedException(nameof(UnityServiceLocator));
        return container.ResolveAll(serviceType);
    }

    public void Dispose()
    {
        container?.Dispose();
        container = null;
    }
}
