/*
 * Lets a Run's text be set through a dependency property, so it can be a binding target; each
 * change to BoundText is copied into the inherited Text.
 */
using System.Windows;
using System.Windows.Documents;
using SydeNo.Localisation;

namespace SydeNo
{
	public class BindableRun : Run
	{
		public static readonly DependencyProperty BoundTextProperty = DependencyProperty.Register(nameof(BoundText), typeof(string), typeof(BindableRun), new PropertyMetadata(OnBoundTextChanged));

		public string BoundText
		{
			get { return (string)GetValue(BoundTextProperty); }
			set { SetValue(BoundTextProperty, value); }
		}

		private static void OnBoundTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			BindableRun bindableRun = (BindableRun)d;
			// The callback fires only when BoundText actually changes, so Text is not written
			// again when the same value is set twice.
			bindableRun.Text = (string)e.NewValue;
		}
	}
}
