using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using Scage.Utils;
using System.Windows;
using ViewModels.Messages;
using Bootstrap;

namespace Scage;

/// <summary>
/// Logique d'interaction pour MainWindow.xaml
/// </summary>
public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
        // This must run before the data context and messenger lookups, which depend on what it
        // sets up.
        Bootstrap.Bootstrap.BootstrapInitialize(false);

        DialogHandler.Init();
        this.DataContext = Bootstrap.Bootstrap.MainViewModel;
        // The main view model's keyboard commands (save, open, new, print, undo, redo) reach it
        // through the window, and its undo stacks are watched once the window is loaded.
        if (this.DataContext is SydeNo.ViewModels.UndoRedoVm mainViewModel)
        {
            this.CommandBindings.AddRange(mainViewModel.CommandBindings);
            this.Loaded += (s, e) => mainViewModel.WindowLoadedCommand.Execute(null);
        }
        ServiceLocator.Current.GetInstance<IMessenger>().Register<MainWindow, UserErrorMessage>(this, (r, m) => r.OnUserErrorMessage(m));
        // Closing asks to save unsaved changes; Cancel keeps the window open.
        if (this.DataContext is ViewModels.ViewModel.IMainViewModel closingViewModel)
        {
            this.Closing += (s, e) =>
            {
                if (!AskToSaveOnClose) return;
                closingViewModel.Close();
                e.Cancel = !closingViewModel.CanBeClosed;
            };
        }
    }

    /// <summary>
    /// Cleared when the program ends itself (the batch runs --seal and --validate, a cancelled
    /// import wizard, an error on start), so that closing then asks nothing.
    /// </summary>
    public bool AskToSaveOnClose { get; set; } = true;

    private void OnUserErrorMessage(UserErrorMessage msg)
    {
        // OnYes runs only when the user answers Yes and a callback was supplied.
        if (MessageBox.Show(msg.ErrorMessage, "Scage", msg.MessageBoxButton, MessageBoxImage.Information) == MessageBoxResult.Yes && msg.OnYes != null)
            msg.OnYes();
    }
}
