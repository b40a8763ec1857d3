using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Scage.Controls.Home;

/// <summary>
/// A custom button control for the welcome page with customizable text, icon, and command.
/// </summary>
public class WelcomeButton : Control
{
    #region Dependency properties

    /// <summary>
    /// Identifies the ButtonCommand dependency property.
    /// </summary>
    public static readonly DependencyProperty ButtonCommandProperty =
        DependencyProperty.Register(
            nameof(ButtonCommand),
            typeof(ICommand),
            typeof(WelcomeButton),
            new PropertyMetadata(null));

    /// <summary>
    /// Identifies the ImageSource dependency property.
    /// </summary>
    public static readonly DependencyProperty ImageSourceProperty =
        DependencyProperty.Register(
            nameof(ImageSource),
            typeof(ImageSource),
            typeof(WelcomeButton),
            new PropertyMetadata(null));

    /// <summary>
    /// Identifies the ButtonText dependency property.
    /// </summary>
    public static readonly DependencyProperty ButtonTextProperty =
        DependencyProperty.Register(
            nameof(ButtonText),
            typeof(string),
            typeof(WelcomeButton),
            new PropertyMetadata(null));

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the command to execute when the button is clicked.
    /// </summary>
    public ICommand ButtonCommand
    {
        // Defaults to null; the control template decides how the command is invoked, and a null
        // command does nothing.
        get => (ICommand)GetValue(ButtonCommandProperty);
        set => SetValue(ButtonCommandProperty, value);
    }
    /// <summary>
    /// Gets or sets the image source to display in the button.
    /// </summary>
    public ImageSource ImageSource
    {
        // Defaults to null, so no icon appears unless one is set.
        get => (ImageSource)GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }
    /// <summary>
    /// Gets or sets the text to display in the button.
    /// </summary>
    public string ButtonText
    {
        // Defaults to null; the template shows whatever text is bound here.
        get => (string)GetValue(ButtonTextProperty);
        set => SetValue(ButtonTextProperty, value);
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Without this override the control would look for the base Control style and render without
    /// its template; the style keyed by WelcomeButton must exist in the theme resources.
    /// </summary>
    static WelcomeButton()
    {
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
            typeof(WelcomeButton),
            new FrameworkPropertyMetadata(typeof(WelcomeButton)));
    }
    #endregion
}
