/*
 * Shows error boxes on the WPF dispatcher thread and drops a message while the same text is
 * already queued or on screen; the pending set is static, shared by all instances under one lock,
 * filled in ShowError and emptied in Show after the box closes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using SydeNo.Localisation;

namespace SydeNo.Message
{
    public class WpfMessageService : IMessageService
    {
        private static readonly HashSet<string> _pendingMessages = new();
        private static readonly object _lock = new();

        public void ShowError(string message, string? title = null)
        {
            if (string.IsNullOrEmpty(title))
            {
                title = LocalizationProvider.Get("Error");
            }
            var dispatcher = Application.Current?.Dispatcher;

            // Without an application, or once shutdown has begun, the message is dropped without
            // being recorded.
            if (dispatcher == null || dispatcher.HasShutdownStarted)
            {
                return;
            }

            lock (_lock)
            {
                // Only the text is the key, so the same message with another title is also
                // dropped.
                if (!_pendingMessages.Add(message))
                {
                    return;
                }
            }

            if (dispatcher.CheckAccess())
            {
                Show(message, title);
            }
            else
            {
                // BeginInvoke queues the call, so ShowError returns before the box appears.
                dispatcher.BeginInvoke(() => Show(message, title), DispatcherPriority.Normal);
            }
        }

        private static void Show(string message, string title)
        {
            try
            {
                // The active window, or else the main window, owns the box when it is visible.
                var owner =
                    Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive)
                    ?? Application.Current.MainWindow;

                if (owner != null && owner.IsVisible)
                {
                    MessageBox.Show(
                        owner,
                        message,
                        title,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
                else
                {
                    MessageBox.Show(
                        message,
                        title,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
            }
            finally
            {
                // Removal in finally lets the same message show again even if MessageBox.Show
                // throws.
                lock (_lock)
                {
                    _pendingMessages.Remove(message);
                }
            }
        }
    }
}
