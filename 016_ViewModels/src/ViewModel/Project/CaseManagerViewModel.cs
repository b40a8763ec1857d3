/*
 * Backs the case list of a project by splitting the case manager's cases into a favorites list and
 * an other-cases list of per-case view models. It offers commands to add, clone, delete, mark
 * favorite and select the current case, plus drag-and-drop reordering. Every change to the case
 * list is followed by UpdateCollections, which disposes and rebuilds both lists from the manager
 * and re-points CurrentCase. Adding and deleting send a DataChangedMessage, and a change of
 * current case sends a CaseChangedMessage so other views can reload.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using GongSolutions.Wpf.DragDrop;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using SydeNo.Localisation;
using SydeNo.ViewModels;
using ViewModels.Messages;
using ViewModels.Shared;
using ViewModels.ViewModel;

namespace ViewModels.ViewModel.Project;

public class CaseManagerViewModel : UndoableDataVm<IScageFile>, ICaseManagerViewModel, IDropTarget
{
    private ICaseManager CaseManager => _context.ProjectCaseManager;

    public ObservableCollection<IScageCaseViewModel> FavoriteCases { get; private set; } = new();

    public ObservableCollection<IScageCaseViewModel> NotFavoriteCases { get; private set; } = new();

    public RelayCommand NewCase { get; private set; }

    public RelayCommand<IScageCaseViewModel> Delete { get; private set; }

    public RelayCommand<IScageCaseViewModel> Clone { get; private set; }

    public RelayCommand<IScageCaseViewModel> ChangeFavorite { get; private set; }

    public RelayCommand<IScageCaseViewModel> SetCurrent { get; private set; }

    /// <summary>
    /// The separator between the two lists is shown only while at least one favorite exists.
    /// </summary>
    public bool ShowSeparator => FavoriteCases.Count > 0;

    public IScageCaseViewModel CurrentCase { get; private set; }

    public override void SetDatas(IScageFile scageFile)
    {
        base.SetDatas(scageFile);
    }

    /// <summary>
    /// Selection is derived, not stored: the getter finds the view model wrapping the manager's
    /// current case and returns null when that case sits in the other list, so only one list shows
    /// a selection.
    /// </summary>
    public IScageCaseViewModel? SelectedFavoriteCase
    {
        get
        {
            foreach (IScageCaseViewModel vm in FavoriteCases)
            {
                if (vm.Case == CaseManager.CurrentCase)
                    return vm;
            }

            return null;
        }
        set => SetCurrentCase(value);
    }

    public IScageCaseViewModel? SelectedNotFavoriteCase
    {
        get
        {
            foreach (IScageCaseViewModel vm in NotFavoriteCases)
            {
                if (vm.Case == CaseManager.CurrentCase)
                    return vm;
            }

            return null;
        }
        set => SetCurrentCase(value);
    }

    [Unity.InjectionConstructor]
    public CaseManagerViewModel(IScageFile scageFile)
        : base(scageFile)
    {
        InitRelayCommands();
        // Builds both lists at once, so CurrentCase is set as soon as the manager's current case
        // is found among them.
        UpdateCollections();
    }

    private void InitRelayCommands()
    {
        NewCase = new RelayCommand(AddNewCase);
        // Delete can execute only while more than one case exists.
        Delete = new RelayCommand<IScageCaseViewModel>(DeleteCase, x => CaseManager.Cases.Count > 1);
        Clone = new RelayCommand<IScageCaseViewModel>(CloneCase);
        SetCurrent = new RelayCommand<IScageCaseViewModel>(SetCurrentCase);
        ChangeFavorite = new RelayCommand<IScageCaseViewModel>(ChangeCaseFavorite);
    }

    private void ChangeCaseFavorite(IScageCaseViewModel obj)
    {
        // The case moves to the other list only because UpdateCollections rebuilds both from the
        // manager's favorite and other lists.
        obj.IsFavorite = !obj.IsFavorite;
        UpdateCollections();
        _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
    }

    private void SetCurrentCase(IScageCaseViewModel? obj)
    {
        // A null item, or one without a case, is ignored.
        if (obj?.Case == null)
            return;

        // Reselecting the case that is already current returns early, so the lists are not rebuilt
        // and no CaseChangedMessage is sent.
        if (CaseManager.CurrentCase.Equals(obj.Case))
            return;
        CaseManager.CurrentCase = obj.Case;
        CurrentCase = obj;
        
        // Rebuilding replaces the view models, so CurrentCase is set again to the new instance
        // wrapping the same case.
        UpdateCollections();

        ServiceLocator.Current.GetInstance<IMessenger>().Send(new CaseChangedMessage());
    }

    private void CloneCase(IScageCaseViewModel obj)
    {
        // The factory lambda gives CloneService a container-built case as the target of the copy.
        var c = CloneService.Clone(obj.Case, () => ServiceLocator.Current.GetInstance<ScageBusinessLibrary.Cases.IScageCase>());
        // The copy reads the source's Id back; results are stored per case Id, so it gets its own.
        c.Id = Guid.NewGuid();
        CaseManager.Cases.Add(c);
        UpdateCollections();
    }

    private void DeleteCase(IScageCaseViewModel obj)
    {
        // A new current case is chosen only when the deleted item is the current one and others
        // remain: the first case, or the second when the first is being deleted. Example: deleting
        // the current Cases[0] of three makes Cases[1] current.
        var currentChanged = obj == CurrentCase && CaseManager.Cases.Count > 1;
        if (currentChanged)
        {
            if (CaseManager.Cases[0] == obj.Case)
                CaseManager.CurrentCase = CaseManager.Cases[1];
            else
                CaseManager.CurrentCase = CaseManager.Cases[0];
        }

        CaseManager.Cases.Remove(obj.Case);
        _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
        UpdateCollections();

        // CaseChangedMessage goes out last, after the lists are rebuilt, so listeners find the new
        // current case in place.
        if (currentChanged)
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new CaseChangedMessage());
    }

    /// <summary>
    /// Old view models are disposed before clearing; each case gets a fresh view model on every
    /// rebuild.
    /// </summary>
    private void UpdateCollections()
    {
        foreach (IScageCaseViewModel vm in FavoriteCases)
            vm.Dispose();

        FavoriteCases.Clear();

        foreach (var c in CaseManager.FavoriteCases)
        {
            var vm = new CaseViewModel(c, _context);
            FavoriteCases.Add(vm);

            if (c == CaseManager.CurrentCase)
                CurrentCase = vm;
        }

        foreach (IScageCaseViewModel vm in NotFavoriteCases)
            vm.Dispose();

        NotFavoriteCases.Clear();

        foreach (var c in CaseManager.NotFavoriteCases)
        {
            var vm = new CaseViewModel(c, _context);
            NotFavoriteCases.Add(vm);

            if (c == CaseManager.CurrentCase)
                CurrentCase = vm;
        }

        // An AddCase entry is appended at the end of the other-cases list on every rebuild, so
        // that list holds at least one item.
        NotFavoriteCases.Add(new AddCase(_context));
    }

    /// <summary>
    /// Re-raises the derived selection and list properties and refreshes every child view model
    /// without rebuilding the lists.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        OnPropertyChanged(nameof(FavoriteCases));
        OnPropertyChanged(nameof(NotFavoriteCases));
        OnPropertyChanged(nameof(ShowSeparator));
        OnPropertyChanged(nameof(CurrentCase));
        OnPropertyChanged(nameof(SelectedFavoriteCase));
        OnPropertyChanged(nameof(SelectedNotFavoriteCase));

        foreach (IScageCaseViewModel vm in NotFavoriteCases)
            vm.Refresh();

        foreach (IScageCaseViewModel vm in FavoriteCases)
            vm.Refresh();
    }

    /// <summary>
    /// Unlike Refresh, Update rebuilds the lists, picking up cases added or removed on the manager.
    /// </summary>
    public override void Update()
    {
        base.Update();
        UpdateCollections();
    }

    private void AddNewCase()
    {
        var c = ServiceLocator.Current.GetInstance<ScageBusinessLibrary.Cases.IScageCase>();
        // The default name numbers from the case count: with 2 cases the new one is the localized
        // Case word followed by 3. After a deletion the number can repeat an existing name.
        c.Name = $"{LocalizationProvider.Get("Case")} {CaseManager.Cases.Count + 1}";
        CaseManager.Cases.Add(c);
        _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
        UpdateCollections();
    }
    public void DragOver(IDropInfo dropInfo)
    {
        // Move feedback is given only over an item and only for a dragged case view model.
        if (dropInfo.TargetItem == null)
            return;

        if (dropInfo.Data is not IScageCaseViewModel)
            return;


        dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
        dropInfo.Effects = System.Windows.DragDropEffects.Move;
    }

    public void Drop(IDropInfo dropInfo)
    {
        if (dropInfo.TargetItem is not IScageCaseViewModel)
            return;

        if (dropInfo.Data is not IScageCaseViewModel source)
            return;

        if (dropInfo.TargetItem is not IScageCaseViewModel target)
            return;

        // The source is removed and reinserted at the target's former index. Example: cases A, B,
        // C, drag A onto C gives index 2; removing A leaves B, C, and inserting at 2 gives B, C,
        // A. Dragging C onto A gives C, A, B. A target whose case is not in the list gives -1 and
        // the drop is ignored.
        var targetIndex = CaseManager.Cases.IndexOf(target.Case);

        if (targetIndex < 0 || targetIndex > CaseManager.Cases.Count)
            return;

        CaseManager.Cases.Remove(source.Case);
        CaseManager.Cases.Insert(targetIndex, source.Case);
        // A reorder sends no DataChangedMessage, unlike adding or deleting.
        UpdateCollections();
    }

    public void DragEnter(IDropInfo dropInfo){ }
    public void DragLeave(IDropInfo dropInfo){ }

    /// <summary>
    /// Disposes the view models of both lists, including the AddCase entry.
    /// </summary>
    protected override void ManagedDispose()
    {
        base.ManagedDispose();

        foreach (IScageCaseViewModel vm in FavoriteCases)
            vm.Dispose();

        foreach (IScageCaseViewModel vm in NotFavoriteCases)
            vm.Dispose();
    }
}
