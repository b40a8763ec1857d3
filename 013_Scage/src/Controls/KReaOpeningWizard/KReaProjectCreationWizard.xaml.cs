/*
 * Dialog window that listens on the shared messenger for refresh and phase-source-changed messages
 * and refreshes the main view model's current case and phases view model. Closing through Next or
 * the close command sets DialogResult and unregisters from the messenger, and unloading
 * unregisters too. On its first render it briefly turns topmost so it comes to the front.
 */
using System.Windows;
using System.Windows.Input;

using CommonServiceLocator;

using CommunityToolkit.Mvvm.Messaging;

using ViewModels.Messages;
using ViewModels.ViewModel;

using SydeNo.ViewModels;

namespace Scage.Controls.KReaOpeningWizard;

/// <summary>
/// Logique d'interaction pour KReaProjectCreationWizard.xaml
/// </summary>
public partial class KReaProjectCreationWizard : Window
{
    #region Constructors
    public KReaProjectCreationWizard()
    {
        InitializeComponent();

        // Request a refresh
        ServiceLocator.Current
            .GetInstance<IMessenger>()
            .Register<KReaProjectCreationWizard, RefreshMessage>(this,
            (r,m) => r.Refresh());

        // Request a refresh
        ServiceLocator.Current
            .GetInstance<IMessenger>()
            .Register<KReaProjectCreationWizard, PhaseSourceChangedMessage>(this,
            (r, m) => r.Refresh());

        // The messenger registrations above are removed in OnUnloaded or in Close(Boolean),
        // whichever runs first.
        this.Unloaded += this.OnUnloaded;
        this.ContentRendered += this.OnContentRendered;
    }
    #endregion

    #region Methods

    #region EventHandlers
    /// <summary>
    /// Detaching at once makes the bring-to-front run on the first render only.
    /// </summary>
    private void OnContentRendered(Object? sender, EventArgs e)
    {
        // Workaround to force window display
        this.ContentRendered -= this.OnContentRendered;

        // Turning Topmost on, activating, then turning it off brings the window forward without
        // leaving it pinned above other windows.
        this.Topmost = true;
        this.Activate();
        this.Topmost = false;
    }
    private void OnUnloaded(Object? sender, RoutedEventArgs e)
    {
        this.Unloaded -= this.OnUnloaded;

        // Unregister all messages
        ServiceLocator.Current.GetInstance<IMessenger>().UnregisterAll(this);
    }
    /// <summary>
    /// Cancelling path: the dialog ends with a false result.
    /// </summary>
    private void CloseCommandHandler(Object? sender, ExecutedRoutedEventArgs e) 
    {
        this.Close(false);
    }
    #endregion

    /// <summary>
    /// Does nothing when DataContext is null or is not an IMainViewModel. Each target is refreshed
    /// only if it implements IViewModelBased.
    /// </summary>
    private void Refresh()
    {
        if (this.DataContext is not null)
        {
            IMainViewModel? mainViewModel = this.DataContext as IMainViewModel;

            if (mainViewModel is not null)
            {
                (mainViewModel.ProjectViewModel.CaseManagerViewModel.CurrentCase as IViewModelBased)?.Refresh();

                (mainViewModel.PhasesEnvelopesViewModel.PhasesViewModel as IViewModelBased)?.Refresh();
            }
        }
    }
    /// <summary>
    /// Confirming path: the dialog ends with a true result.
    /// </summary>
    private void Next_Click(Object sender, RoutedEventArgs e)
    {
        this.Close(true);
    }
    /// <summary>
    /// WPF only allows DialogResult to be set on a window opened with ShowDialog, so this path
    /// assumes a modal window.
    /// </summary>
    private void Close(Boolean dialogResult)
    {
        // Unregister all messages
        ServiceLocator.Current.GetInstance<IMessenger>().UnregisterAll(this);

        // Set dialog result
        this.DialogResult = dialogResult;

        // Close window
        this.Close();
    }
    #endregion
}
