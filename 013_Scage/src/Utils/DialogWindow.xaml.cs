/*
 * Code-behind for the window that hosts a custom dialog. Its buttons record a MessageBoxResult and
 * close the window. Its visibility properties read the MessageBoxButton value from a DataContext
 * that implements IHandleWindow to decide which buttons appear. Without such a DataContext, every
 * button is hidden and OK counts as enabled.
 */
using System.Windows;
using System.Windows.Controls;
using ViewModels.Shared;

namespace Scage.Utils
{
    /// <summary>
    /// Logique d'interaction pour DialogWindow.xaml
    /// </summary>
    public partial class DialogWindow : Window
    {
        /// <summary>
        /// Cancel is the default, so a window closed without a button, for example from the title
        /// bar, still reports Cancel.
        /// </summary>
        public DialogWindow()
        {
            InitializeComponent();
            this.MessageBoxResult = MessageBoxResult.Cancel;
        }

        /// <summary>
        /// Result of the dialog.
        /// </summary>
        public MessageBoxResult MessageBoxResult
        {
            get;
            // Only the button handlers in this class change the result.
            private set;
        }

        /// <summary>
        /// Close event handler of the yes button.
        /// </summary>
        /// <param name="sender">Object that raised event.</param>
        /// <param name="e">Event data.</param>
        private void ButtonYes_Click(object sender, RoutedEventArgs e)
        {
            // The result is set before Close, so Closing and Closed handlers already see it.
            this.MessageBoxResult = MessageBoxResult.Yes;
            this.Close();
        }

        /// <summary>
        /// Close event handler of the no button.
        /// </summary>
        /// <param name="sender">Object that raised event.</param>
        /// <param name="e">Event data.</param>
        private void ButtonNo_Click(object sender, RoutedEventArgs e)
        {
            this.MessageBoxResult = MessageBoxResult.No;
            this.Close();
        }

        /// <summary>
        /// Close event handler of the ok button.
        /// </summary>
        /// <param name="sender">Object that raised event.</param>
        /// <param name="e">Event data.</param>
        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            this.MessageBoxResult = MessageBoxResult.OK;
            this.Close();
        }

        /// <summary>
        /// Close event handler of the cancel button.
        /// </summary>
        /// <param name="sender">Object that raised event.</param>
        /// <param name="e">Event data.</param>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.MessageBoxResult = MessageBoxResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// The button area shows whenever the view model sets any MessageBoxButton value; null
        /// hides it.
        /// </summary>
        public Visibility ButtonsVisibility
        {
            get
            {
                var dataContext = this.DataContext as IHandleWindow;
                if (dataContext == null) return Visibility.Collapsed;

                if ((dataContext.MessageBoxButton == null)) return Visibility.Collapsed;
                else return Visibility.Visible;
            }
        }

        /// <summary>
        /// OK appears only for OK and OKCancel.
        /// </summary>
        public Visibility OkVisibility
        {
            get
            {
                var dataContext = this.DataContext as IHandleWindow;
                if (dataContext == null) return Visibility.Collapsed;

                // MessageBoxButton is nullable, so it is checked for null before Value is read.
                if ((dataContext.MessageBoxButton == null) ||
                    (dataContext.MessageBoxButton.Value != MessageBoxButton.OK &&
                    dataContext.MessageBoxButton.Value != MessageBoxButton.OKCancel))
                    return Visibility.Collapsed;
                else return Visibility.Visible;
            }
        }

        /// <summary>
        /// Returns true when the context is not an IHandleWindow, so the OK button is not blocked
        /// for other data contexts.
        /// </summary>
        public bool OkEnabled
        {
            get
            {
                var dataContext = this.DataContext as IHandleWindow;

                if (dataContext == null) return true;

                return dataContext.OkEnabled;
            }
        }

        /// <summary>
        /// Yes and No use the same test: both appear for YesNo and YesNoCancel.
        /// </summary>
        public Visibility YesVisibility
        {
            get
            {
                var dataContext = this.DataContext as IHandleWindow;
                if (dataContext == null) return Visibility.Collapsed;

                if (dataContext.MessageBoxButton == null ||
                    (dataContext.MessageBoxButton.Value != System.Windows.MessageBoxButton.YesNo &&
                    dataContext.MessageBoxButton.Value != System.Windows.MessageBoxButton.YesNoCancel))
                    return Visibility.Collapsed;
                else return Visibility.Visible;
            }
        }

        public Visibility NoVisibility
        {
            get
            {
                var dataContext = this.DataContext as IHandleWindow;
                if (dataContext == null) return Visibility.Collapsed;

                if (dataContext.MessageBoxButton == null ||
                    (dataContext.MessageBoxButton.Value != System.Windows.MessageBoxButton.YesNo &&
                    dataContext.MessageBoxButton.Value != System.Windows.MessageBoxButton.YesNoCancel))
                    return Visibility.Collapsed;
                else return Visibility.Visible;
            }
        }

        /// <summary>
        /// Cancel appears for OKCancel and YesNoCancel. For example, YesNoCancel shows Yes, No and
        /// Cancel while OK stays collapsed, and OK on its own shows just OK.
        /// </summary>
        public Visibility CancelVisibility
        {
            get
            {
                var dataContext = this.DataContext as IHandleWindow;
                if (dataContext == null) return Visibility.Collapsed;

                if (dataContext.MessageBoxButton == null ||
                    (dataContext.MessageBoxButton.Value != System.Windows.MessageBoxButton.OKCancel &&
                    dataContext.MessageBoxButton.Value != System.Windows.MessageBoxButton.YesNoCancel))
                    return Visibility.Collapsed;
                else return Visibility.Visible;
            }
        }

    }
}
