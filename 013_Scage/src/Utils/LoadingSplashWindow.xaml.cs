/*
 * Shows a splash window on its own STA thread and message loop, so it keeps responding while the
 * main thread is busy; CloseSplash, called from any thread, passes Close to that thread.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Scage.Utils
{
    public partial class LoadingSplashWindow : Window
    {
        private static LoadingSplashWindow _instance;
        private static bool _closeRequested = false;
        private static readonly object SyncRoot = new object();

        private LoadingSplashWindow()
        {
            InitializeComponent();
        }

        public static void ShowSplash()
        {
            var thread = new System.Threading.Thread(() =>
            {
                var win = new LoadingSplashWindow();
                // Closing the window ends this thread's dispatcher loop, which lets Dispatcher.Run
                // below return.
                win.Closed += (s, e) => Dispatcher.CurrentDispatcher.BeginInvokeShutdown(
                    DispatcherPriority.Normal);

                lock (SyncRoot)
                {
                    // If CloseSplash has already run, the window is never shown or stored, so a
                    // close that happens before the thread starts still takes effect.
                    if (_closeRequested)
                    {
                        return;
                    }

                    _instance = win;
                }

                win.Show();
                Dispatcher.Run();
            });

            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        public static void CloseSplash()
        {
            LoadingSplashWindow window;

            lock (SyncRoot)
            {
                _closeRequested = true;
                window = _instance;
                _instance = null;
            }

            window?.Dispatcher.BeginInvoke((Action)window.Close);
        }
    }
}
