/*
 * Disposes the DataContext on unload when it implements IDisposable; the handler detaches itself
 * first, so disposal happens at most once per control instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Shared
{
    /// <summary>
    /// Interaction logic for CircularLongitudinalBarCreationWizard.xaml
    /// </summary>
    public partial class CircularLongitudinalBarCreationWizard : UserControl
    {
        public CircularLongitudinalBarCreationWizard()
        {
            InitializeComponent();
            Unloaded += OnUnloaded;
        }

        private void OnUnloaded(object? sender, RoutedEventArgs e)
        {
            Unloaded -= OnUnloaded;
            if(DataContext is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }

    }
}
