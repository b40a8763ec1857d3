/*
 * Lookless control whose static constructor tells WPF to find its default style under its own
 * type, so its template comes from a theme resource.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Home;

/// <summary>
/// Custom control for the Welcome Page.
/// </summary>
public class WelcomePageControl : Control
{
    #region Constructors
    static WelcomePageControl()
    {
        // Without this override the control keeps Control's default style key and shows no
        // template.
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
            typeof(WelcomePageControl),
            new FrameworkPropertyMetadata(typeof(WelcomePageControl)));
    }
    #endregion
}
