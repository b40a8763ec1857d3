/*
 * Code-behind for a user control whose only extra state is the LoadingImage dependency property,
 * an image source the XAML can bind to.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Scage.Utils
{
    /// <summary>
    /// Logique d'interaction pour BusyIndicator.xaml
    /// </summary>
    public partial class BusyIndicator : UserControl
    {
        public BusyIndicator()
        {
            InitializeComponent();
        }

        public ImageSource LoadingImage
        {
            get { return (ImageSource)GetValue(LoadingImageProperty); }
            set { SetValue(LoadingImageProperty, value); }
        }

        /// <summary>
        /// Registered with no metadata, so the image is null until a caller sets one.
        /// </summary>
        public static readonly DependencyProperty LoadingImageProperty =
            DependencyProperty.Register("LoadingImage", typeof(ImageSource), typeof(BusyIndicator));
    }
}
