using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ScageCustomControls
{
    /// <summary>
    /// Lógica de interacción para ScrollableHorizontalWrapPanel.xaml
    /// </summary>
    [ContentProperty("Items")]
    public partial class ScrollableHorizontalWrapPanel : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollableHorizontalWrapPanel"/> class.
        /// </summary>
        public ScrollableHorizontalWrapPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the ItemsSource property.
        /// </summary>
        /// <value>The ItemsSource property.</value>
        public static readonly DependencyProperty ItemsSourceProperty =
           ItemsControl.ItemsSourceProperty.AddOwner(typeof(ScrollableHorizontalWrapPanel));
        /// <summary>
        /// Shares ItemsControl.ItemsSourceProperty through AddOwner, so it keeps that property's
        /// name and metadata.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets the items of the internal ItemsControl.
        /// </summary>
        /// <value>The items.</value>
        public ItemCollection Items
        {
            // Items is the ContentProperty, so children written inside this element in XAML go
            // into the inner ItemsControl's collection.
            get { return ItemsControl.Items; }
        }
    }
}
