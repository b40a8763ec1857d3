/*
 * Holds one object in the bindable Data dependency property; because it is a Freezable, an
 * instance can sit in a resource dictionary and pass a bound value to wherever it is referenced.
 */
using System.Windows;

namespace Scage.Utils
{
    public class BindingProxy : Freezable
    {
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        //Regular dependency-property setup
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object),
                typeof(BindingProxy), new UIPropertyMetadata(null));

        public object Data
        {
            get { return (object)base.GetValue(DataProperty); }
            set { base.SetValue(DataProperty, value); }
        }
    }
}
