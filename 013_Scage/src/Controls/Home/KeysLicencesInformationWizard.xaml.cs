/*
 * Code-behind for a XAML user control that disposes its data context on unload when that context
 * implements IDisposable.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Home;

/// <summary>
/// Logique d'interaction pour KeysLicencesInformationWizard.xaml
/// </summary>
public partial class KeysLicencesInformationWizard : UserControl
{
    #region Constructors
    public KeysLicencesInformationWizard()
    {
        InitializeComponent();

        // Disposal is tied to unloading and not to construction.
        this.Unloaded += this.OnUnloaded;
    }
    #endregion

    #region Methods

    #region EventHandlers
    private void OnUnloaded(Object? sender, RoutedEventArgs e)
    {
        // Detaching here makes the handler run at most once per control.
        this.Unloaded -= this.OnUnloaded;

        // A null context, or one that is not disposable, is left untouched.
        if (this.DataContext is IDisposable disp)
            disp.Dispose();
    }

    #endregion

    #endregion
}
