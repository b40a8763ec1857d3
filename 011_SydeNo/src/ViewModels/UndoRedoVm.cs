/*
 * Base view model that connects undo and redo to a MonitoredUndo root looked up by UndoRootValue,
 * and exposes them both as relay commands and as routed command bindings. The constructor takes
 * the messenger from the service locator and builds the bindings. WindowLoadedCommand must run
 * before stack changes refresh the UndoStack/RedoStack views and re-query Redo. Instances that
 * keep the default UndoRootValue share one root. Dispose unregisters messaging, disposes the
 * group, clears the bindings, detaches the stack handlers and clears the root, deferring the clear
 * while a batch or an undo/redo is running.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommonServiceLocator;
using MonitoredUndo;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using SydeNo.Licence;
using SydeNo.ObservableObjects;

namespace SydeNo.ViewModels
{
    public abstract class UndoRedoVm : ObservableRecipient, ISupportsUndo, IUndoRedo, IViewModelBased, IDisposable
    {
        /// <summary>
        /// This is a single boxed object, so every instance that keeps it looks up the same undo
        /// root.
        /// </summary>
        public static readonly object DefaultUndoRootValue = 1;

        private readonly CommandBindingCollection _commandBindings = new CommandBindingCollection();

        /// <summary>
        /// Records the concrete types whose class bindings are already registered, so each type
        /// registers them only once.
        /// </summary>
        private static readonly HashSet<Type> _classBindingTypes = new HashSet<Type>();

        /// <summary>
        /// Change it before WindowLoadedCommand runs: the handlers attach to the root found at that
        /// point, while ManagedDispose detaches from and clears the root current at dispose time.
        /// </summary>
        public object UndoRootValue { get; set; } = DefaultUndoRootValue;

        protected readonly IDisposableGroup _disposableGroup = new IDisposableGroup();

        #region Lifetime

        /// <summary>
        /// The service locator must be configured before construction. The virtual
        /// InitialiseCommandBindings runs here, before any derived constructor body.
        /// </summary>
        protected UndoRedoVm()
           : base(ServiceLocator.Current.GetInstance<IMessenger>())
        {
            InitialiseCommandBindings();
        }

        #endregion

        #region Properties
        private int _zindex;
        public int ZIndex
        {
            get => _zindex;
            set => SetProperty(ref _zindex, value);
        }
        #endregion

        #region Update/Refresh
        /// <summary>
        /// Actualise les ViewModel avec les valeurs des données
        /// </summary>
        public virtual void Update()
        {
        }

        /// <summary>
        /// Actualise les valeurs des ViewModel avec les valeurs des données
        /// </summary>
        public virtual void Refresh()
        {
        }
        #endregion

        #region Licence
        public virtual bool IsEvaluationLicence
        {
            get
            {
                try
                {
                    // A missing provider, a null result or any exception from the locator all give
                    // false; only an evaluation licence gives true.
                    return ServiceLocator.Current.GetInstance<ILicenceProvider>()?.IsEvaluation == true;
                }
                catch
                {
                    return false;
                }
            }
        }

        #endregion

        #region Commands
        /// <summary>
        /// Undo checks CanUndo when it runs and has no CanExecute, so it stays enabled. Redo
        /// disables itself through CanExecute instead, asked again whenever the redo stack changes.
        /// </summary>
        public ICommand HandleUndo => _handleUndo ?? (_handleUndo = new RelayCommand(() =>
        {
            // With nothing to undo, the command does nothing.
            if (UndoService.Current[UndoRootValue].CanUndo)
                UndoService.Current[UndoRootValue].Undo();
        }));

        public ICommand HandleRedo => _handleRedo ?? (_handleRedo = new RelayCommand(() =>
                                   {
                                       UndoService.Current[UndoRootValue].Redo();
                                   },
                                                   () =>
                                                   {
                                                       return UndoService.Current[UndoRootValue].CanRedo;
                                                   }));
        private ICommand? _handleUndo;
        private ICommand? _handleRedo;

        public ICommand WindowLoadedCommand => _windowLoadedCommand ?? (_windowLoadedCommand = new RelayCommand(OnWindowLoaded));
        private ICommand? _windowLoadedCommand;

        protected virtual void InitialiseCommandBindings()
        {
            var undoBinding = new CommandBinding(ApplicationCommands.Undo, UndoExecuted, UndoCanExecute);
            var redoBinding = new CommandBinding(ApplicationCommands.Redo, RedoExecuted, RedoCanExecute);

            // The lock guards the static set, which is shared by all instances.
            lock (_classBindingTypes)
            {
                if (_classBindingTypes.Add(GetType()))
                {
                    // The handlers cast the sender, so a sender that is not an UndoRedoVm is
                    // ignored.
                    CommandManager.RegisterClassCommandBinding(GetType(), new CommandBinding(ApplicationCommands.Undo,
                        (s, e) => (s as UndoRedoVm)?.UndoExecuted(s, e), (s, e) => (s as UndoRedoVm)?.UndoCanExecute(s, e)));
                    CommandManager.RegisterClassCommandBinding(GetType(), new CommandBinding(ApplicationCommands.Redo,
                        (s, e) => (s as UndoRedoVm)?.RedoExecuted(s, e), (s, e) => (s as UndoRedoVm)?.RedoCanExecute(s, e)));
                }
            }

            // Each instance also gets its own pair of bindings in CommandBindings, for views to
            // attach.
            CommandBindings.Add(undoBinding);
            CommandBindings.Add(redoBinding);
        }

        /// <summary>
        /// Until this runs, changes to the stacks do not refresh the views or re-query Redo's
        /// CanExecute.
        /// </summary>
        private void OnWindowLoaded()
        {
            UndoRoot undoRoot = UndoService.Current[UndoRootValue];
            undoRoot.UndoStackChanged += OnUndoStackChanged;
            undoRoot.RedoStackChanged += OnRedoStackChanged;
        }

        private void RedoExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            UndoService.Current[UndoRootValue].Redo();
        }

        private void RedoCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = UndoService.Current[UndoRootValue].CanRedo;
        }

        private void UndoExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            UndoService.Current[UndoRootValue].Undo();
        }

        private void UndoCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = UndoService.Current[UndoRootValue].CanUndo;
        }

        private void OnUndoStackChanged(object sender, EventArgs e)
        {
            RefreshUndoStackList();
        }

        private void OnRedoStackChanged(object sender, EventArgs e)
        {
            // Only redo changes re-query HandleRedo, because HandleUndo has no CanExecute.
            RefreshUndoStackList();
            (_handleRedo as RelayCommand)?.NotifyCanExecuteChanged();
        }

        private void RefreshUndoStackList()
        {
            // Refreshes the default views over both stacks so that bound lists read them again.
            CollectionViewSource.GetDefaultView(UndoStack).Refresh();
            CollectionViewSource.GetDefaultView(RedoStack).Refresh();
        }
        #endregion

        #region ISupportsUndo
        public object GetUndoRoot()
        {
            return UndoRootValue;
        }
        /// <summary>
        /// Each access looks up the root for the current UndoRootValue.
        /// </summary>
        public IEnumerable<ChangeSet> UndoStack => UndoService.Current[UndoRootValue].UndoStack;
        public IEnumerable<ChangeSet> RedoStack => UndoService.Current[UndoRootValue].RedoStack;
        #endregion

        #region Messenger
        public virtual void ConnectMessaging()
        {
        }

        public virtual void DisconnectMessaging()
        {
            ServiceLocator.Current.GetInstance<IMessenger>().UnregisterAll(this);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Commands avec les bindings
        /// </summary>
        public CommandBindingCollection CommandBindings => _commandBindings;
        #endregion

        #region Dispose
        /// <summary>
        /// There is no finalizer here, so a call with disposing set to false does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
                ManagedDispose();
        }

        protected virtual void ManagedDispose()
        {
            DisconnectMessaging();
            _disposableGroup.Dispose();

            _commandBindings.Clear();

            // The root may be shared with other instances that use the same UndoRootValue, and
            // clearing it removes their history too.
            var undoRoot = UndoService.Current[UndoRootValue];
            undoRoot.UndoStackChanged -= OnUndoStackChanged;
            undoRoot.RedoStackChanged -= OnRedoStackChanged;
            // If a batch or an undo/redo is in progress, the clear runs later at Background
            // priority; if it is still in progress at that point, the root is left as it is.
            if (undoRoot.IsInBatch || undoRoot.IsUndoingOrRedoing)
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    // Wait for the undo or redo operation to finish
                    if (!undoRoot.IsInBatch && !undoRoot.IsUndoingOrRedoing)
                        undoRoot.Clear();
                }));
            }
            else
                undoRoot.Clear();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
