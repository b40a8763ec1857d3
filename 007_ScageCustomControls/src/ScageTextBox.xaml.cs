/*
 * Extends the text box for numeric entry and focus handling. Releasing Enter moves focus to the
 * next element, and the numeric-keypad decimal key inserts the current culture's decimal
 * separator. A mouse press that gives the box focus calls Focus(), which runs SelectAll in
 * OnGotFocus, and OnMouseUp then restores the caret and selection it read before its base call.
 * The constructor routes the application Undo and Redo commands to the HandleUndo and HandleRedo
 * relay commands, and selects the enclosing ListView row whenever the box gets focus.
 */
using CommunityToolkit.Mvvm.Input;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ScageCustomControls
{
    /// <summary>
    /// _isFocused is set in OnPreviewMouseDown and read in OnMouseUp, so it carries state from the
    /// press to the release of a single click.
    /// </summary>
    public class ScageTextBox : TextBox
    {
        /// <summary>
        /// Null by default. With no command set, Undo reports it can execute whenever the box is
        /// focused, but executing it does nothing.
        /// </summary>
        public static readonly DependencyProperty HandleUndoProperty = DependencyProperty.Register(
            "HandleUndo",
            typeof(RelayCommand),
            typeof(ScageTextBox));

        [Category("Custom Properties")]
        public RelayCommand HandleUndo
        {
            get
            {
                return (RelayCommand)GetValue(HandleUndoProperty);
            }
            set
            {
                SetValue(HandleUndoProperty, value);
            }
        }

        public static readonly DependencyProperty HandleRedoProperty = DependencyProperty.Register(
            "HandleRedo",
            typeof(RelayCommand),
            typeof(ScageTextBox));
        [Category("Custom Properties")]
        public RelayCommand HandleRedo
        {
            get
            {
                return (RelayCommand)GetValue(HandleRedoProperty);
            }
            set
            {
                SetValue(HandleRedoProperty, value);
            }
        }

        /// <summary>
        /// Defaults to true. Set it to false to let the keypad decimal key type its usual
        /// character.
        /// </summary>
        public static readonly DependencyProperty ReplaceNumPadPointByCurrentDecimalSeparatorProperty = DependencyProperty.Register(
            "ReplaceNumPadPointByCurrentDecimalSeparator",
            typeof(bool),
            typeof(ScageTextBox),
            new PropertyMetadata(true));
        [Category("Custom Properties")]
        public bool ReplaceNumPadPointByCurrentDecimalSeparator
        {
            get
            {
                return (bool)GetValue(ReplaceNumPadPointByCurrentDecimalSeparatorProperty);
            }
            set
            {
                SetValue(ReplaceNumPadPointByCurrentDecimalSeparatorProperty, value);
            }
        }

        #region validation properties
        /// <summary>
        /// Indicates the message to show in Tooltip when control is showing invalid data
        /// </summary>
        public static readonly DependencyProperty ErrorMessageProperty =
            DependencyProperty.Register("ErrorMessage", typeof(string), typeof(ScageTextBox), new PropertyMetadata(null));
        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }
        
        /// <summary>
        /// Indicates whether or not the enclosing control is showing valid data
        /// </summary>
        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.Register("IsValid", typeof(bool), typeof(ScageTextBox), new PropertyMetadata(true));
        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }
        #endregion

        /// <summary>
        /// Moves focus to the next control when Enter is released
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Base handling runs first, and focus then moves on release rather than on press.
            base.OnKeyUp(e);
            if(e.Key == Key.Enter)
            {
                // OriginalSource can be an inner element of the template; if it is not a
                // FrameworkElement, nothing moves.
                var element = e.OriginalSource as FrameworkElement;
                element?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Key.Decimal is the keypad key only, so the main keyboard's period and comma are left
            // alone.
            if(ReplaceNumPadPointByCurrentDecimalSeparator && e.Key == Key.Decimal)
            {
                e.Handled = true;
                // The caret position is saved first because assigning Text resets it. Example with
                // separator ",": text "1234", SelectionStart 2, selection "3". Clearing the
                // selection gives "124", inserting at 2 gives "12,4", and the caret ends at 3.
                int _pos = SelectionStart;
                SelectedText = "";
                Text = Text.Insert(_pos, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                SelectionStart = _pos + 1;
            }
        }

        /// <summary>
        /// Allows onmouse events conditioning only when control has focus, also allowing to restore caret
        /// position and selection length when these events don't change focus.
        /// </summary>
        bool _isFocused;
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // False means this click is the one that gave the box focus, so the caret and
            // selection length are read before base handling and written back after it.
            if (!_isFocused)
            {
                int _caretIndex = CaretIndex;
                int _sel = SelectionLength;
                base.OnMouseUp(e);
                CaretIndex = _caretIndex;
                SelectionLength = _sel;
                return;
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Preview runs before the text box's own mouse-down handling. The focus state is recorded
        /// here, before this click can change it.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (IsKeyboardFocusWithin)
            {
                _isFocused = true;
                return;
            }
            _isFocused = false;
            // Calling Focus() here triggers OnGotFocus and its SelectAll, so a first click selects
            // the whole text.
            Focus();
        }

        /// <summary>
        /// control constructor
        /// </summary>
        public ScageTextBox()
        {
            CommandBinding _undoCommand = new()
            {
                Command = ApplicationCommands.Undo,
            };

            _undoCommand.CanExecute += (s, e) =>
            {
                // Undo is enabled only while the box itself has focus, and also only if
                // HandleUndo, when present, allows it.
                bool _canExecuteCommand = IsFocused;
                HandleUndo?.CanExecute(null);
                if(HandleUndo != null)
                    _canExecuteCommand &= HandleUndo.CanExecute(null);
                e.CanExecute = _canExecuteCommand;
            };
            _undoCommand.Executed += (s, e) =>
            {
                HandleUndo?.Execute(null);
            };
            // Instance command bindings take Undo for this box, so it is routed to HandleUndo.
            CommandBindings.Add(_undoCommand);

            CommandBinding _redoCommand = new()
            {
                Command = ApplicationCommands.Redo,
            };

            _redoCommand.CanExecute += (s, e) =>
            {
                // Uses the same rule as undo: focus is required, and HandleRedo must also allow it
                // when set.
                bool _canExecuteCommand = IsFocused;
                HandleRedo?.CanExecute(null);
                if(HandleRedo != null)
                    _canExecuteCommand &= HandleRedo.CanExecute(null);
                e.CanExecute = _canExecuteCommand;
            };
            _redoCommand.Executed += (s, e) =>
            {
                HandleRedo?.Execute(null);
            };

            // Selects the parent ListView row when the control gets focus
            GotFocus += (s, e) => {
                // Walks up the visual tree. The row's DataContext is made the list's SelectedItem,
                // so a row is selected when its editor gets focus. Outside a ListView, nothing
                // happens.
                ListViewItem? _parentListViewItem = SydeNo.InteractiveDrawing.Control.UIHelper.FindVisualParent<ListViewItem>(this);
                if(_parentListViewItem != null)
                {
                    ListView? _parentListView = SydeNo.InteractiveDrawing.Control.UIHelper.FindVisualParent<ListView>(_parentListViewItem);
                    if(_parentListView != null)
                        _parentListView.SelectedItem = _parentListViewItem.DataContext;
                }
            };
            
            CommandBindings.Add(_redoCommand);
        }

        /// <summary>
        /// Selects all text when the control gets focus
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Runs on every focus gain, keyboard or mouse, so tabbing in also selects all text.
            base.OnGotFocus(e);
            SelectAll();
        }
    }
}
