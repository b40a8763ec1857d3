/*
 * Turns dialog request messages into windows. Init creates the single instance, and its
 * constructor subscribes one handler per message type to the messenger taken from the service
 * locator. Message boxes, file pickers and custom dialogs report back by writing DialogResult,
 * DialogFileName or IsOpened into the view model that the message carries. A custom dialog can
 * start with a loading spinner that runs on its own STA thread: CreateProgressBar blocks on
 * s_event until the worker has stored its dispatcher in m_progressBarDispatcher, and OpenDialog
 * copies that dispatcher at once so the window's Closed handler can shut that thread down.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommonServiceLocator;
using Microsoft.Win32;
using ScageCustomControls;
using System;
using System.Windows;
using ViewModels.Messages;
using ViewModels.Shared;
using System.ComponentModel;
using System.Windows.Interop;
using System.Threading;

namespace Scage.Utils
{
    public class DialogHandler
    {
        /// <summary>
        /// Dialog Handler singleton instance.
        /// </summary>
        private static DialogHandler Handler = null;

        /// <summary>
        /// Static and auto-resetting: each Set releases one waiting CreateProgressBar call, which
        /// pairs each spinner thread with the caller that started it.
        /// </summary>
        private static readonly AutoResetEvent s_event = new AutoResetEvent(false);

        /// <summary>
        /// Dispatcher of the most recently started spinner thread, set before s_event is signalled.
        /// </summary>
        private System.Windows.Threading.Dispatcher m_progressBarDispatcher;

        /// <summary>
        /// Private constructor
        /// </summary>
        private DialogHandler()
        {
            //Initialisation des messages.
            ServiceLocator.Current.GetInstance<IMessenger>().Register<DialogHandler, OnOpenDialogMessage>(this, (r, m) => r.OpenDialog(m));
            // Each Register pairs one message type with one handler and passes this instance as
            // the recipient, so the handlers run on whichever thread sends the message.
            ServiceLocator.Current.GetInstance<IMessenger>().Register<DialogHandler, OnOpenFileDialogMessage>(this, (r, m) => r.OpenFileDialog(m));
            ServiceLocator.Current.GetInstance<IMessenger>().Register<DialogHandler, OnErrorDialogMessage>(this, (r, m) => r.ErrorDialog(m));
            ServiceLocator.Current.GetInstance<IMessenger>().Register<DialogHandler, OnWarningDialogMessage>(this, (r, m) => r.WarningDialog(m));
            ServiceLocator.Current.GetInstance<IMessenger>().Register<DialogHandler, OnConfirmationDialogMessage>(this, (r, m) => r.ConfirmationDialog(m));
        }

        /// <summary>
        /// Handle a message of type ViewModels.Messages.OnConfirmationDialogMessage
        /// </summary>
        /// <param name="message">Notification message received.</param>
        private void ConfirmationDialog(OnConfirmationDialogMessage message)
        {
            // Yes and No map directly; Cancel, or any other result, becomes DialogResult.Cancel.
            var result = PopUpWindow.Show(message.Parent, message.Message, SydeNo.Localisation.LocalizationProvider.Get("Warning"), MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);

            if (result == MessageBoxResult.Yes)
            {
                message.ViewModel.DialogResult = DialogResult.Yes;
            }
            else if (result == MessageBoxResult.No)
            {
                message.ViewModel.DialogResult = DialogResult.No;
            }
            else
            {
                message.ViewModel.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Handle a message of type ViewModels.Messages.OnErrorDialogMessage
        /// </summary>
        /// <param name="message">Notification message received.</param>
        private void ErrorDialog(OnErrorDialogMessage message)
        {
            PopUpWindow.Show(message.Parent, message.Error, SydeNo.Localisation.LocalizationProvider.Get("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Handle a message of type ViewModels.Messages.OnWarningDialogMessage
        /// </summary>
        /// <param name="message">Notification message received.</param>
        private void WarningDialog(OnWarningDialogMessage message)
        {
            PopUpWindow.Show(message.Parent, message.Error, SydeNo.Localisation.LocalizationProvider.Get("Warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// Handle a message of type ViewModels.Messages.OnOpenFileDialogMessage
        /// </summary>
        /// <param name="message">Notification message received.</param>
        private void OpenFileDialog(OnOpenFileDialogMessage message)
        {
            bool? result;
            // Open gives an open-file picker, and every other FileDialogType gives a save-file
            // picker. A null Filter leaves the dialog's default filter in place.
            if (message.FileDialogType == FileDialogType.Open)
            {
                var dialog = new OpenFileDialog();
                if (message.Filter != null)
                {
                    dialog.Filter = message.Filter;
                }
                result = dialog.ShowDialog();

                // ShowDialog returns a nullable bool, and the file name is copied only when it is
                // true. A cancelled picker leaves DialogFileName as it was.
                if (result == true)
                {
                    message.ViewModel.DialogFileName = dialog.FileName;
                }
            }
            else
            {
                var dialog = new SaveFileDialog();
                if (message.Filter != null)
                {
                    dialog.Filter = message.Filter;
                }
                result = dialog.ShowDialog();

                if (result == true)
                {
                    message.ViewModel.DialogFileName = dialog.FileName;
                }
            }

            // Both false and null map to No.
            if (result == true)
            {
                message.ViewModel.DialogResult = DialogResult.Yes;
            }
            else
            {
                message.ViewModel.DialogResult = DialogResult.No;
            }
        }

        /// <summary>
        /// Handle a message of type ViewModels.Messages.OnOpenDialogMessage
        /// </summary>
        /// <param name="message">Notification message received.</param>
        private void OpenDialog(OnOpenDialogMessage message)
        {
            // A view model that is already shown is not opened again unless the message allows
            // several copies.
            if (!message.CanOpenMultipleTimes)
            {
                if (message.ViewModel.IsOpened)
                {
                    return;
                }
            }

            //Creation d'une fenetre de dialogue.
            DialogWindow win = new DialogWindow();

            if (!message.CanResize)
            {
                win.ResizeMode = ResizeMode.NoResize;
            }

            win.DataContext = message.ViewModel;

            //Si un parent est spécifié, il devient le propriétaire de la fenêtre.
            if (message.Parent != null)
            {
                win.Owner = message.Parent;
            }

            // A value of -1 in either dimension means size to content. Otherwise Width and Height
            // serve only as that flag: the window starts at MinWidth by MinHeight and cannot
            // shrink below it. For example, Width 800 with MinWidth 400 opens 400 wide.
            if (message.ViewModel.Width == -1 || message.ViewModel.Height == -1)
            {
                win.SizeToContent = SizeToContent.WidthAndHeight;
            }
            else
            {
                win.MinWidth = message.ViewModel.MinWidth;
                win.Width = message.ViewModel.MinWidth;

                win.MinHeight = message.ViewModel.MinHeight;
                win.Height = message.ViewModel.MinHeight;
            }

            // One-way bindings keep the title and the OK button's enabled state in step with the
            // view model while the window is open.
            win.SetBinding(Window.TitleProperty, new System.Windows.Data.Binding("Title") { Source = message.ViewModel, Mode = System.Windows.Data.BindingMode.OneWay, UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged });
            win.OkButton.SetBinding(UIElement.IsEnabledProperty, new System.Windows.Data.Binding("OkEnabled") { Source = message.ViewModel, Mode = System.Windows.Data.BindingMode.OneWay, UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged });

            // Set before the window shows; Win_Closing clears it, which lets the duplicate check
            // above pass again.
            message.ViewModel.IsOpened = true;

            win.Closing += Win_Closing;
            // The callback receives the button result, which stays Cancel unless a dialog button
            // set it before the window closed.
            win.Closed += (s, e) =>
            {
                if (message.ViewModel.CloseActionCallback != null)
                {
                    message.ViewModel.CloseActionCallback(win.MessageBoxResult);
                }
            };

            if (message.CloseAction != null)
            {
                // Added after Win_Closing, so it runs after that handler on each attempt to close.
                win.Closing += message.CloseAction;
            }

            if (message.ShowLoading)
            {
                // The content and buttons stay hidden behind the spinner until the first render.
                // The dispatcher is copied into a local right after CreateProgressBar returns, so
                // this window shuts down its own spinner thread even if another dialog later
                // overwrites the field. For a size-to-content dialog, MinWidth and MinHeight are
                // still 0, so the spinner is created at 0 by 0.
                win.Splashscreen.Child = CreateProgressBar(win.MinWidth, win.MinHeight);
                System.Windows.Threading.Dispatcher progressBarDispatcher = m_progressBarDispatcher;
                win.Closed += (s, e) => progressBarDispatcher.InvokeShutdown();
                win.ContentPresenter.Visibility = Visibility.Collapsed;
                win.BUTTON_PART.Visibility = Visibility.Collapsed;
                win.Splashscreen.Visibility = Visibility.Visible;
                win.ContentRendered += Win_ContentRendered;
            }
            else
            {
                win.ContentPresenter.Visibility = Visibility.Visible;
                win.BUTTON_PART.Visibility = Visibility.Visible;
                win.Splashscreen.Visibility = Visibility.Collapsed;
            }

            // Load receives the window before CloseCommand is assigned and before the window is
            // shown.
            message.ViewModel.Load(win);

            // Lets the view model close its own window. The result passed to the Closed callback
            // is then whatever a button last set, which is Cancel by default.
            message.ViewModel.CloseCommand = new RelayCommand(() =>
            {
                win.Close();
            });

            //Ouverture de la fenêtre.
            if (message.IsModal)
            {
                // ShowDialog blocks the caller until the window closes; Show returns at once.
                win.ShowDialog();
            }
            else
            {
                win.Show();
            }
        }

        /// <summary>
        /// Runs after the first render and swaps the spinner out for the real content and buttons.
        /// The spinner thread keeps running until the window closes.
        /// </summary>
        private void Win_ContentRendered(object sender, EventArgs e)
        {
            DialogWindow windows = sender as DialogWindow;
            windows.ContentPresenter.Visibility = Visibility.Visible;
            windows.BUTTON_PART.Visibility = Visibility.Visible;
            windows.Splashscreen.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Only windows whose DataContext implements IHandleWindow are marked as closed; other
        /// windows are ignored.
        /// </summary>
        private void Win_Closing(object sender, CancelEventArgs e)
        {
            if (!(sender is Window win)) return;
            if (!(win.DataContext is IHandleWindow dataContext)) return;

            dataContext.IsOpened = false;
        }

        /// <summary>
        /// Enregistrement du service DialogHandler
        /// </summary>
        public static void Init()
        {
            // Only the first call builds the handler; later calls leave the existing subscriptions
            // as they are.
            if (Handler == null)
            {
                Handler = new DialogHandler();
            }
        }

        /// <summary>
        /// Starts a background STA thread that owns the spinner's visual tree, and returns the
        /// HostVisual that links that tree into this window. It blocks until the worker has
        /// signalled s_event.
        /// </summary>
        private System.Windows.Media.HostVisual CreateProgressBar(double width, double height)
        {
            System.Windows.Media.HostVisual hostVisual = new System.Windows.Media.HostVisual();

            // The start argument is ignored; the lambda uses the captured hostVisual, width and
            // height instead.
            Thread thread = new Thread(new ParameterizedThreadStart(x => ProgressBarWorkerThread(hostVisual, width, height)));
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start(hostVisual);

            // Wait for the worker thread to spin up and create the VisualTarget.
            s_event.WaitOne();
            return hostVisual;
        }

        private void ProgressBarWorkerThread(object arg, double width, double height)
        {
            // Create the VisualTarget using the HostVisual that was passed in
            // as the constructory argument.
            VisualTargetPresentationSource visualTarget
                = new VisualTargetPresentationSource((System.Windows.Media.HostVisual)arg);

            // Stored before Set, so the caller sees this thread's dispatcher as soon as WaitOne
            // returns.
            m_progressBarDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

            // Signal the main thread that VisualTarget has been created, so it can
            // continue execution.
            s_event.Set();

            // Create some content for the VisualTarget.
            visualTarget.RootVisual = CreateMediaElement(width, height);

            // Let the Dispatcher run so the VisualTarget stays active.
            System.Windows.Threading.Dispatcher.Run();
        }


        /// <summary>
        /// Builds the SplashScreen element shown as the spinner, setting the given width and height
        /// between BeginInit and EndInit.
        /// </summary>
        private System.Windows.FrameworkElement CreateMediaElement(double width, double height)
        {
            System.Windows.FrameworkElement me = new SplashScreen();

            me.BeginInit();

            me.Width = width;
            me.Height = height;

            me.EndInit();

            return me;
        }


    }
}
