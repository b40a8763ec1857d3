/*
 * A content control for a titled card that can be collapsed and expanded. Title, foreground, the
 * two commands, ContentVisibility and Fixed are dependency properties set by the host.
 * MinimizeVisibility and MaximizeVisibility are worked out from ContentVisibility and Fixed. A
 * shared change callback raises PropertyChanged for both whenever either input changes, so
 * bindings on these values refresh.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Scage.Utils
{
    public class CardControl : ContentControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The two derived visibilities are plain getters that raise no change notice of their own.
        /// This callback is attached to both ContentVisibility and Fixed and announces them through
        /// INotifyPropertyChanged.
        /// </summary>
        private static void OnToggleStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var card = (CardControl)d;
            card.PropertyChanged?.Invoke(card, new PropertyChangedEventArgs(nameof(MinimizeVisibility)));
            card.PropertyChanged?.Invoke(card, new PropertyChangedEventArgs(nameof(MaximizeVisibility)));
        }
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(CardControl), new PropertyMetadata("Default title"));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public static readonly DependencyProperty TitleForegroundProperty = DependencyProperty.Register(
            "TitleForeground", typeof(Brush), typeof(CardControl), new PropertyMetadata(Brushes.White));

        public Brush TitleForeground
        {
            get { return (Brush)GetValue(TitleForegroundProperty); }
            set { SetValue(TitleForegroundProperty, value); }
        }

        /// <summary>
        /// Only stored; nothing in this class runs the command.
        /// </summary>
        public static readonly DependencyProperty MinimizeCommandProperty = DependencyProperty.Register(
            "MinimizeCommand", typeof(ICommand), typeof(CardControl), new PropertyMetadata(null));

        public ICommand MinimizeCommand
        {
            get { return (ICommand)GetValue(MinimizeCommandProperty); }
            set { SetValue(MinimizeCommandProperty, value); }
        }

        public static readonly DependencyProperty MaximizeCommandProperty = DependencyProperty.Register(
            "MaximizeCommand", typeof(ICommand), typeof(CardControl), new PropertyMetadata(null));

        public ICommand MaximizeCommand
        {
            get { return (ICommand)GetValue(MaximizeCommandProperty); }
            set { SetValue(MaximizeCommandProperty, value); }
        }

        public static readonly DependencyProperty ContentVisibilityProperty = DependencyProperty.Register(
            "ContentVisibility", typeof(Visibility), typeof(CardControl), new PropertyMetadata(Visibility.Visible, OnToggleStateChanged));

        public Visibility ContentVisibility
        {
            get { return (Visibility)GetValue(ContentVisibilityProperty); }
            set { SetValue(ContentVisibilityProperty, value); }
        }

        /// <summary>
        /// Shown only while the content is Visible and the card is not Fixed. For example,
        /// ContentVisibility Visible with Fixed false gives Visible, and setting Fixed to true
        /// collapses it.
        /// </summary>
        public Visibility MinimizeVisibility
        {
            get
            {
                if (ContentVisibility != Visibility.Visible || Fixed)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// The mirror case: shown only while the content is Hidden or Collapsed and the card is not
        /// Fixed. So at most one of the two buttons is visible, and neither is visible when Fixed
        /// is set.
        /// </summary>
        public Visibility MaximizeVisibility
        {
            get
            {
                if (ContentVisibility == Visibility.Visible || Fixed)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public static readonly DependencyProperty FixedProperty = DependencyProperty.Register(
            "Fixed", typeof(bool), typeof(CardControl), new PropertyMetadata(false, OnToggleStateChanged));

        public bool Fixed
        {
            get { return (bool)GetValue(FixedProperty); }
            set { SetValue(FixedProperty, value); }
        }
    }
}
