using System.Windows;
using System.Windows.Controls;

namespace SydeNo
{
	/// <summary>
	/// Logique d'interaction pour BusyIndicator.xaml
	/// </summary>
	public partial class BusyIndicator : UserControl
	{
		/// <summary>
		/// Loads the layout from the XAML file, where the grid rotates about its centre point.
		/// </summary>
		public BusyIndicator()
		{
			InitializeComponent();
		}
	}
}
