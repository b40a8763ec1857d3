/*
 * Modal message box built as a styled Window. Show creates it with a message, a title, a button
 * set and an icon kind, and then blocks on ShowDialog. Each button command records a
 * MessageBoxResult and closes the window, and Show returns that result. The button flags and
 * PopUpImage are derived from the stored MessageBoxButton and MessageBoxImage values.
 */
using System.Resources;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Input;

namespace Scage.Utils
{
    public class PopUpWindow : Window
    {
        public static readonly DependencyProperty WarningImageProperty = DependencyProperty.Register("WarningImage", typeof(ImageSource), typeof(PopUpWindow));
        public static readonly DependencyProperty ErrorImageProperty = DependencyProperty.Register("ErrorImage", typeof(ImageSource), typeof(PopUpWindow));
        private readonly MessageBoxButton _popUpButton;
        public MessageBoxImage _imageType;

        private ICommand _okCommand;
        private ICommand _yesCommand;
        private ICommand _noCommand;
        private ICommand _cancelCommand;
        /// <summary>
        /// Result starts as Cancel, so closing the window without pressing a button, for example
        /// from its title bar, reports Cancel.
        /// </summary>
        public MessageBoxResult Result { get; private set; } = MessageBoxResult.Cancel;

        static PopUpWindow()
        {
            // The window looks up its default style by the PopUpWindow type instead of using the
            // plain Window style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PopUpWindow), new FrameworkPropertyMetadata(typeof(PopUpWindow)));
        }


        public PopUpWindow() : base()
        {
            // The window is its own DataContext, so its template binds directly to Message, the
            // Show flags, PopUpImage and the commands.
            DataContext = this;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;            
        }

        public PopUpWindow(string message, string title, MessageBoxButton popUpButton, MessageBoxImage imageType, Window parent = null) : this()
        {
            Message = message;
            Title = title;
            _popUpButton = popUpButton;
            _imageType = imageType;
            Owner = parent;
        }

        public string Message { get; }

        public ImageSource WarningImage
        {
            get { return (ImageSource)(GetValue(WarningImageProperty)); }
            set { SetValue(WarningImageProperty, value); }
        }

        public ImageSource ErrorImage
        {
            get { return (ImageSource)(GetValue(ErrorImageProperty)); }
            set { SetValue(ErrorImageProperty, value); }
        }

        public ImageSource PopUpImage {
            get {
                // Only Error and Warning, and their enum aliases such as Stop or Exclamation, map
                // to an image. Any other kind, including None, throws when this property is read.
                switch (_imageType)
                {
                    case MessageBoxImage.Error:
                    return ErrorImage;
                    case MessageBoxImage.Warning:
                    return WarningImage;
                    default:
                    throw new NotImplementedException("Image type not handled in the custom pop up image");
                }
            }
    }

        /// <summary>
        /// For example, YesNoCancel shows Yes, No and Cancel, while OK shows only the OK button.
        /// </summary>
        public bool ShowYes => _popUpButton is MessageBoxButton.YesNo or MessageBoxButton.YesNoCancel;

        public bool ShowOk => _popUpButton is MessageBoxButton.OK or MessageBoxButton.OKCancel;

        public bool ShowCancel => _popUpButton is MessageBoxButton.OKCancel or MessageBoxButton.YesNoCancel;

        public bool ShowNo => _popUpButton is MessageBoxButton.YesNo or MessageBoxButton.YesNoCancel;

        public static MessageBoxResult Show(Window parent, string message, string title, MessageBoxButton popUpButton, MessageBoxImage popUpImage)
        {
            PopUpWindow popUp = new PopUpWindow(message, title, popUpButton, popUpImage, parent);
            popUp.ShowDialog();
            return popUp.Result;
        }

        /// <summary>
        /// Each command is created on the first read and then cached, so bindings always get the
        /// same instance.
        /// </summary>
        public ICommand OkCommand => _okCommand ??= new RelayCommand(() =>
        {
            Validate(MessageBoxResult.OK);
        });
        
        public ICommand YesCommand => _yesCommand ??= new RelayCommand(() =>
        {
            Validate(MessageBoxResult.Yes);
        });

        public ICommand NoCommand => _noCommand ??= new RelayCommand(() =>
        {
            Validate(MessageBoxResult.No);
        });


        public ICommand CancelCommand => _cancelCommand ??= new RelayCommand(() =>
        {
            Validate(MessageBoxResult.Cancel);
        });

        protected void Validate(MessageBoxResult result)
        {
            // Result is set before Close, so the value is already in place when ShowDialog returns
            // inside Show.
            Result = result;
            Close();
        }
        
    }
}
