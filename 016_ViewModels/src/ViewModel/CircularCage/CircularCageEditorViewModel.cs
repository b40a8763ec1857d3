/*
 * Edits a circular reinforcement cage for the current project case: its cage elements, its
 * concreting columns and its cage-wide length settings. The model lives in Project.CircularCage
 * and is wrapped by two observable/validatable objects whose change callback, RefreshValues,
 * broadcasts a DataChangedMessage. Element view models are rebuilt from the model into a
 * DynamicData source cache, which feeds the bound CageElementItems collection through the
 * synchronization context. The selected element is stored in the model, not here, so selection
 * survives every rebuild of the view models. SetDatas must run to fill both lists, and Refresh
 * runs validation on a background task before raising the validity properties.
 */
using Providers.DataFormater;
using Providers.Validation.ModelValidation.CircularCage;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.SharedCage;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using DynamicData;
using DynamicData.Binding;
using System.Reactive.Linq;
using UnitsNet;
using ViewModels.ViewModel.Cage;
using ViewModels.ObservableModels.CircularCage;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using SydeNo.Localisation;
using ViewModels.Shared;
using ViewModels.ViewModel.Cards;
using ViewModels.ObservableModels;
using CommunityToolkit.Mvvm.Messaging;
using ViewModels.Messages;
using CommonServiceLocator;
using System.Reactive.Disposables;

namespace ViewModels.ViewModel.CircularCage
{
    public class CircularCageEditorViewModel : CardViewModel, ICircularCageEditorViewModel
    {
        /// <summary>
        /// Observable wrapper of the cage model; its Model property is the object every element and
        /// column command edits.
        /// </summary>
        private readonly IObservableCircularCage _cage;
        private readonly IObservableCircularCageProperties _cageProperties;
        /// <summary>
        /// Keyed by element Number, so Number must be unique; RefreshElementLists renumbers each
        /// element 1..n before adding it.
        /// </summary>
        private readonly ISourceCache<ICircularCageElementEditorViewModel, int> _sourceCageElements = new SourceCache<ICircularCageElementEditorViewModel, int>(x => x.Number);


        /// <summary>
        /// Defaults to the enum's default value until one of the two switch commands runs; the two
        /// IsInputMode properties read it.
        /// </summary>
        private CageElementInputMode _cageElementInputMode;
        private ICommand? _switchToLongitudinalBars;
        private ICommand? _switchToTransversalZones;

        private ICommand? _addElementCommand;
        private ICommand? _selectElement;
        private ICommand? _removeElement;
        private ICommand? _cloneElement;
        private ICommand? _selectPropertiesCommand;
        private ICommand? _addConcretingColumnCommand;
        private ICommand? _removeConcretingColumn;

        private bool _isItemsControlOpen;

        public ObservableCollectionExtended<ConcretingColumnViewModel> ConcretingColumnItems { get; } = new();
        public CircularCageEditorViewModel(IScageFile scageFile) : base(scageFile)
        {
            // Both wrappers get RefreshValues as their change callback, so any edit through them
            // broadcasts a DataChangedMessage.
            _cage = new ObservableCircularCage(Project.CircularCage, RefreshValues, new ValidatableCircularCage(Project.CircularCage, Project, ProjectInfos));
            _cageProperties = new ObservableCircularCageProperties(Project.CircularCage.CageProperties, RefreshValues, new ValidatableCircularCageProperties(Project.CircularCage.CageProperties, Project, ProjectInfos));

            // Changes pushed into the source cache reach CageElementItems only after being
            // marshalled to the captured context, or to a new plain context when none is current;
            // the registration ties the subscription's lifetime to the disposable group.
            _disposableGroup.Register(
                _sourceCageElements
                .Connect()
                .ObserveOn(SynchronizationContext.Current ?? new SynchronizationContext())
                .Bind(CageElementItems)
                .Subscribe()
            );
        }

        private IProjectInfos ProjectInfos => _context.ProjectInfos;
        /// <summary>
        /// Resolved on every access, so it always follows whichever case the case manager currently
        /// holds.
        /// </summary>
        private IScageProject Project => _context.ProjectCaseManager.CurrentCase.ScageProject;
        public ObservableCollectionExtended<ICircularCageElementEditorViewModel> CageElementItems { get; } = new();
        public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;
        /// <summary>
        /// False when the list is null or holds zero or one element, so the last element cannot be
        /// removed from the UI.
        /// </summary>
        public bool ShowRemoveItemButtons => CageElementItems?.Count > 1;

        /// <summary>
        /// The properties panel shows exactly when no element is selected.
        /// </summary>
        public bool ShowCageProperties => CurrentCageElementEditorViewModel == null;

        public IObservableProperty<Length> MinimalDistanceBetweenTransversalZoneLevels => _cageProperties.MinimalDistanceBetweenTransversalZoneLevels;
        public IObservableProperty<Length> MaxLongitudinalBarLength => _cageProperties.MaxLongitudinalBarLength;
        public IObservableProperty<Length> MinimalDistanceWithWall => _cageProperties.MinimalDistanceWithWall;

        /// <summary>
        /// Shows the localized "Ok" text when valid, otherwise every validation message of the cage
        /// properties joined into one string.
        /// </summary>
        public string CagePropertiesErrors => _cageProperties.IsValid ? LocalizationProvider.Get("Ok") : _cageProperties.AllErrorsInOne;
        public Brush CagePropertiesErrorColor => AreCagePropertiesValid ? Brushes.Green : Brushes.OrangeRed;
        public bool AreCagePropertiesValid => _cageProperties.IsValid;

        /// <summary>
        /// Same pattern as CagePropertiesErrors but for the whole cage model.
        /// </summary>
        public string Errors => IsValid ? LocalizationProvider.Get("Ok") : _cage.AllErrorsInOne;
        public Brush ErrorColor => IsValid ? Brushes.Green : Brushes.OrangeRed;
        public bool IsValid => _cage.IsValid;

        /// <summary>
        /// Falls back to an empty string when the formatter has no unit for the current unit
        /// system.
        /// </summary>
        public string LengthUnit => MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";
        public string CentimeterLengthUnit => CentimeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";
        public string MassUnit => KilogramMassDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";


        public ICommand SwitchToLongitudinalBars
        {
            get
            {
                // Created once and cached; both mode notifications are raised because the two
                // flags always change together.
                _switchToLongitudinalBars ??= new RelayCommand(() =>
                {
                    _cageElementInputMode = CageElementInputMode.Longitudinal;
                    OnPropertyChanged(nameof(IsInputModeLongitudinalBars));
                    OnPropertyChanged(nameof(IsInputModeTransversalZones));
                }
                );

                return _switchToLongitudinalBars;
            }
        }

        public ICommand SwitchToTransversalZones
        {
            get
            {
                _switchToTransversalZones ??= new RelayCommand(() =>
                {
                    _cageElementInputMode = CageElementInputMode.Transversal;
                    OnPropertyChanged(nameof(IsInputModeLongitudinalBars));
                    OnPropertyChanged(nameof(IsInputModeTransversalZones));
                }
                );

                return _switchToTransversalZones;
            }
        }

        public bool IsInputModeLongitudinalBars => _cageElementInputMode == CageElementInputMode.Longitudinal;

        public bool IsInputModeTransversalZones => _cageElementInputMode == CageElementInputMode.Transversal;

        public ICommand AddElementCommand
        {
            get
            {
                _addElementCommand ??= new RelayCommand(() =>
                {
                    // Captured before the model changes, because RefreshElementLists and the
                    // selection below both read the current selection.
                    bool doSelect = CurrentCageElementEditorViewModel == null;
                    var element = new CircularCageElement(_cage.Model);
                    _cage.Model.AddCageElement(element);
                    // Rebuilds all element view models; the new element gets Number = count of
                    // elements, e.g. the fourth element becomes 4.
                    RefreshElementLists(_cage.Model);
                    OnPropertyChanged(nameof(CageElementItems));

                    if (!doSelect)
                    {
                        // Only when an element was already selected does the new element become
                        // the selection; it is found in the source cache, which Edit and
                        // AddOrUpdate fill at once, rather than in CageElementItems, which is
                        // filled through the synchronization context.
                        SelectElement.Execute(_sourceCageElements.Items.FirstOrDefault(x => x.Element == element));
                    }

                    RefreshValues();
                });

                return _addElementCommand;
            }
        }
        public ICommand SelectElement
        {
            get
            {
                _selectElement ??= new RelayCommand<ICircularCageElementEditorViewModel>(x =>
                {
                    SetCurrentElement(x);
                }
                 );
                return _selectElement;
            }
        }

        public ICommand RemoveElement
        {
            get
            {
                _removeElement ??= new RelayCommand<ICircularCageElementEditorViewModel>(x =>
                {
                    // The view model is disposed before its element leaves the model; the rebuild
                    // that follows creates fresh view models for the remaining elements.
                    x.Dispose();
                    _cage.Model.RemoveCageElement(x.Element);
                    RefreshElementLists(_cage.Model);
                    OnPropertyChanged(nameof(CurrentCageElementEditorViewModel));
                    OnPropertyChanged(nameof(CageElementItems));
                    RefreshValues();
                }
                );

                return _removeElement;
            }
        }

        public ICommand CloneElement
        {
            get
            {
                _cloneElement ??= new RelayCommand<ICircularCageElementEditorViewModel>(x =>
                {
                    // The factory supplies a new element owned by this cage as the clone target;
                    // the clone is appended at the end and numbered by the rebuild.
                    _cage.Model.AddCageElement(CloneService.Clone(x.Element, () => new CircularCageElement(_cage.Model)));
                    RefreshElementLists(_cage.Model);
                    OnPropertyChanged(nameof(CurrentCageElementEditorViewModel));
                    OnPropertyChanged(nameof(CageElementItems));
                    RefreshValues();

                }
                );

                return _cloneElement;
            }
        }

        public ICommand SelectPropertiesCommand
        {
            get
            {
                _selectPropertiesCommand ??= new RelayCommand(SelectProperties);

                return _selectPropertiesCommand;
            }
        }

        public ICommand AddConcretingColumnCommand
        {
            get
            {
                _addConcretingColumnCommand ??= new RelayCommand(() =>
                {
                    // The new column is created for this cage model and then added to it; the list
                    // is rebuilt from the model afterwards.
                    var concretingColumn = new ConcretingColumn(_cage.Model);

                    _cage.Model.AddConcretingColumn(concretingColumn);
                    RefreshConcretingColumnsList(_cage.Model);
                    OnPropertyChanged(nameof(ConcretingColumnItems));
                });

                return _addConcretingColumnCommand;
            }
        }

        public ICommand RemoveConcretingColumn
        {
            get
            {
                _removeConcretingColumn ??= new RelayCommand<ConcretingColumnViewModel>(x =>
                {
                    // Removes by the wrapped model object; if this leaves zero columns, the
                    // rebuild adds a fresh one.
                    _cage.Model.RemoveConcretingColumn(x.ConcretingColumn.Model);
                    RefreshConcretingColumnsList(_cage.Model);
                    OnPropertyChanged(nameof(ConcretingColumnItems));
                }
                );
                return _removeConcretingColumn;
            }
        }

        public bool IsItemsControlOpen
        {
            get => _isItemsControlOpen;
            set => SetProperty(ref _isItemsControlOpen, value);
        }
        public ICircularCageElementEditorViewModel? CurrentCageElementEditorViewModel
        {
            // Maps the model's selected element back to its view model by element reference;
            // returns null when nothing is selected or no view model wraps that element yet.
            get => Project.CircularCage.CurrentElementSelected == null || CageElementItems == null ? null : CageElementItems.
            FirstOrDefault(elem => elem.Element == Project.CircularCage.CurrentElementSelected);
            // Writing stores only the underlying element in the model, or clears the selection for
            // null.
            set => Project.CircularCage.CurrentElementSelected = value is not null ? value.Element : null;

        }
        /// <summary>
        /// Passed to each element view model so it can ask whether it is the current selection;
        /// re-evaluated whenever an item is refreshed.
        /// </summary>
        private bool IsSelected(ICircularCageElementEditorViewModel elem) => elem == CurrentCageElementEditorViewModel;

        private void SelectProperties()
        {
            // Clearing the selection is what shows the cage properties panel, since
            // ShowCageProperties is true only with no selection.
            SetCurrentElement(null);
        }

        private void RefreshValues()
        {
            // Resolves the messenger from the global service locator on each call and tells
            // listeners that module data changed.
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1, nameof(RefreshValues)));
        }
        private void RefreshElementLists(ICircularCage cage)
        {
            // Read before clearing, so it reflects the selection that existed prior to the
            // rebuild.
            var doSelect = CurrentCageElementEditorViewModel == null;
            // Clears every view model and recreates one per model element; old view models are not
            // disposed here.
            _sourceCageElements.Edit(innerList => innerList.Clear());

            foreach (var element in cage.CageElementItems)
            {
                // Numbers follow the model's order, starting at 1, e.g. elements at indices 0, 1,
                // 2 get numbers 1, 2, 3.
                element.Number = cage.IndexOfElement(element) + 1;
                _sourceCageElements.AddOrUpdate(new CircularCageElementEditorViewModel(element, _context, IsSelected));
            }

            // When an element was selected before the rebuild, the selection moves to element
            // number 1; with no prior selection nothing is selected.
            if (_sourceCageElements.Count > 0 && !doSelect)
            {
                CurrentCageElementEditorViewModel = _sourceCageElements.Items.FirstOrDefault(x => x.Number == 1);
            }
            OnPropertyChanged(nameof(ShowRemoveItemButtons));
        }

        private void RefreshConcretingColumnsList(ICircularCage cage)
        {
            ConcretingColumnItems.Clear();
            foreach (var concretingColumn in cage.ConcretingColumnItems)
            {
                ConcretingColumnItems.Add(new ConcretingColumnViewModel(concretingColumn, _context, () => { }));
            }

            // Guarantees at least one column: executing the add command adds a column and calls
            // this method again, which then finds one item and stops.
            if (ConcretingColumnItems.Count == 0)
            {
                AddConcretingColumnCommand?.Execute(null);
            }
            OnPropertyChanged(nameof(ShowRemoveItemButtons));
        }


        public void SetCurrentElement(ICircularCageElementEditorViewModel? cageElementItem)
        {
            CurrentCageElementEditorViewModel = cageElementItem;
            // Each item is refreshed so it re-reads IsSelected against the new selection.
            foreach (var item in CageElementItems)
            {
                item.Refresh();
            }
            // Broadcasts a RefreshMessage so other listeners update after the selection change.
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
        }

        
        private void SetScale()
        {
        }

   
        public override void Update()
        {
            // Runs the base update first, then forwards the update to every element view model.
            base.Update();
            SetScale();
            foreach (var item in CageElementItems)
            {
                item.Update();
            }
        }
        public override void SetDatas(IScageFile scageFile)
        {
            // The base call comes first so Project and ProjectInfos resolve against the new file's
            // context before the wrappers are rebound.
            base.SetDatas(scageFile);

            // Fresh validators are built for the new model, since validators are tied to a
            // specific model, project and project infos.
            _cage.SetModel(Project.CircularCage, new ValidatableCircularCage(Project.CircularCage, Project, ProjectInfos));
            _cageProperties.SetModel(Project.CircularCage.CageProperties, new ValidatableCircularCageProperties(Project.CircularCage.CageProperties, Project, ProjectInfos));
            SetScale();
            // The lists are rebuilt last, after both wrappers point at the new cage.
            RefreshElementLists(Project.CircularCage);
            RefreshConcretingColumnsList(Project.CircularCage);
        }

        public void RefreshResults()
        {
            // Validates the cage synchronously and then raises notifications so bindings re-read
            // units, lists, the selection and the properties colour.
            _cage.Validate(false);
            SetScale();

            OnPropertyChanged(nameof(CageElementItems));
            OnPropertyChanged(nameof(LengthUnit));

            OnPropertyChanged(nameof(MassUnit));
            OnPropertyChanged(nameof(UnitSystem));
            
            OnPropertyChanged(nameof(CagePropertiesErrorColor));
            OnPropertyChanged(nameof(CurrentCageElementEditorViewModel));

            OnPropertyChanged(nameof(ConcretingColumnItems));

        }

        public override void Refresh()
        {
            base.Refresh();
            RefreshResults();
            // Validation of the properties and the cage, including rebinding the cage wrapper to a
            // new validator, runs on a background task; the validity and error properties are
            // raised only in the continuation, after that work ends, so bindings read the new
            // results.
            Task.Run(() =>
            {
                _cageProperties.Validate(false);
                _cage.SetModel(Project.CircularCage, new ValidatableCircularCage(Project.CircularCage, Project, ProjectInfos));
                _cage.Validate(false);
            }).ContinueWith(x =>
            {
                OnPropertyChanged(nameof(CagePropertiesErrorColor));
                OnPropertyChanged(nameof(AreCagePropertiesValid));
                OnPropertyChanged(nameof(CagePropertiesErrors));
                OnPropertyChanged(nameof(ErrorColor));
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(Errors));

            });
           

            // These notifications run immediately, without waiting for the background validation.
            OnPropertyChanged(nameof(ShowCageProperties));
            OnPropertyChanged(nameof(LengthUnit));
            OnPropertyChanged(nameof(CentimeterLengthUnit));

            OnPropertyChanged(nameof(MassUnit));
            OnPropertyChanged(nameof(UnitSystem));

            OnPropertyChanged(nameof(IsInputModeLongitudinalBars));
            OnPropertyChanged(nameof(IsInputModeTransversalZones));

            OnPropertyChanged(nameof(MinimalDistanceWithWall));
            OnPropertyChanged(nameof(MaxLongitudinalBarLength));
            OnPropertyChanged(nameof(MinimalDistanceBetweenTransversalZoneLevels));

            // Both element and column view models are refreshed after the notifications so each
            // re-reads its own values.
            foreach (var item in CageElementItems)
            {
                item.Refresh();
            }

            foreach (var item in ConcretingColumnItems)
            {
                item.Refresh();
            }

        }

        protected override void ManagedDispose()
        {
            base.ManagedDispose();
            // The selected view model is disposed first, then every element and column view model,
            // and finally both wrappers when they implement IDisposable.
            CurrentCageElementEditorViewModel?.Dispose();
            foreach (var item in CageElementItems)
            {
                item.Dispose();
            }
            foreach (var item in ConcretingColumnItems)
            {
                item.Dispose();
            }
            (_cageProperties as IDisposable)?.Dispose();
            (_cage as IDisposable)?.Dispose();
        }



    }
}
