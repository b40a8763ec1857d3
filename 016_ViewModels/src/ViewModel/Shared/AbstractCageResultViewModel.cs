/*
 * Base for cards that show cage calculation results, with a reloading indicator, a calculate
 * button and a graph opacity that depends on that button. The button appears only when automatic
 * calculation is off in the option file and the current project's cage has changed. The graph is
 * dimmed while the button is visible. The command sends a message asking for a calculation of
 * every type, and subclasses supply ReloadResults. Refresh re-raises the three derived properties
 * so bindings read them again.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ViewModels.Messages;
using ViewModels.ViewModel.Cards;

namespace ViewModels.ViewModel.Shared;

public abstract class AbstractCageResultViewModel : CardViewModel, IAbstractCageResultViewModel
{
    #region Fields

    private Visibility _graphReloadingVisibility;
    private ICommand _calculateCommand;

    #endregion

    #region Constructors

    protected AbstractCageResultViewModel(IScageFile scageFile) : base(scageFile)
    {
    }

    #endregion

    #region Public properties

    protected IProjectInfos ProjectInfos => _context.ProjectInfos;

    protected IScageProject Project => _context.ProjectCaseManager.CurrentCase.ScageProject;

    public Visibility GraphReloadingVisibility
    {
        get => _graphReloadingVisibility;
        set => SetProperty(ref _graphReloadingVisibility, value);
    }

    #endregion

    #region Public methods

    public void WaitForResults()
    {
        GraphReloadingVisibility = Visibility.Visible;
        // SetProperty raises only when the value changes, so this call notifies even when the
        // indicator was already Visible.
        OnPropertyChanged(nameof(GraphReloadingVisibility));
    }

    public override void Refresh()
    {
        base.Refresh();
        OnPropertyChanged(nameof(ShowCalculateButton));
        OnPropertyChanged(nameof(GraphOpacity));
        OnPropertyChanged(nameof(GraphReloadingVisibility));
    }

    public abstract Task ReloadResults();

    #endregion

    #region Commands

    public bool ShowCalculateButton
    {
        get
        {
            // The option is read through the service locator on every get, so bindings see a
            // change only after Refresh raises the notification.
            if (ServiceLocator.Current.GetInstance<IOptionFile>().CalculateAutomatically)
            {
                return false;
            }

            if (Project.Cage.HasChanged)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// For example, with automatic calculation off and a changed cage the button shows and the
    /// opacity is 0.2; otherwise it is 1.
    /// </summary>
    public double GraphOpacity => ShowCalculateButton ? 0.2 : 1;

    public ICommand CalculateCommand =>
        _calculateCommand ??= new RelayCommand(() =>
        {
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new LaunchCalculationMessage(CalculationType.All));
        });

    #endregion
}
