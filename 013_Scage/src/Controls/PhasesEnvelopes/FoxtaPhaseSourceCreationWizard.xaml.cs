/*
 * Loads the wizard's markup and, when the control unloads, disposes its DataContext if that object
 * is disposable.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.PhasesEnvelopes
{
  /// <summary>
  /// Interaction logic for FoxtaPhaseSourceCreationWizard.xaml
  /// </summary>
  public partial class FoxtaPhaseSourceCreationWizard : UserControl
  {
    public FoxtaPhaseSourceCreationWizard()
    {
      this.InitializeComponent();
      this.Unloaded += this.OnUnloaded;
    }
    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
      // Unsubscribing here means a later reload and unload of the same instance will not dispose
      // the DataContext a second time.
      this.Unloaded -= this.OnUnloaded;
      if (this.DataContext is IDisposable disposable)
      {
        disposable.Dispose();
      }
    }
  }
}
