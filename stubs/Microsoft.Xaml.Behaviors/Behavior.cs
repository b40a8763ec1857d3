// Stand-in for the outside package Microsoft.Xaml.Behaviors (not served here): the members this code calls.
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>A behaviour attached to one object of type T.</summary>
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
