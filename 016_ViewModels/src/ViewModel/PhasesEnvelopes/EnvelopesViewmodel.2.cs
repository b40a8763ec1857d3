/*
 * Manages the envelope lines of a phasage and the list of phases not yet assigned to any envelope.
 * The user can add and remove envelopes, assign phases by command or by drag and drop, set the
 * offset, and reload results. After ConnectMessaging, two IMessenger messages drive the lists:
 * SourcePhasageDataIsChangingMessage clears the unassigned list and shows the busy indicator, and
 * SourcePhasageDataChangedMessage rebuilds the lists and hides it. Edits send DataChangedMessage
 * with Module1ShiftedCurves so the curves redraw, and adding or removing a line also sends
 * RefreshMessage. _project, _phasage, _context and EnvelopeLines are inherited state shared with
 * the base class.
 */
using CommunityToolkit.Mvvm.Input;
using GongSolutions.Wpf.DragDrop;
using Providers;
using Providers.DataFormater;
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using SydeNo.Logging;
using SydeNo.ObservableObjects;
using UnitsNet;
using Unity;
using ViewModels.Messages;
using ViewModels.ObservableModels;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using Common;
using CommunityToolkit.Mvvm.Messaging;
using CommonServiceLocator;

namespace ViewModels.ViewModel.PhasesEnvelopes {

    /// <summary>
    /// Also serves as the GongSolutions drop target, so phases dragged from the grids land in
    /// DragOver and Drop below.
    /// </summary>
    public class EnvelopesViewmodel : EnvelopeSelectionHandlerViewModel, IEnvelopesViewModel, IDropTarget
    {
        #region Fields

        private ICommand _assignEnvelopeToSeveralPhasesCommand;
        private ICommand _reloadResultsCommand;
        private ICommand _addLineCommand;
        private ICommand _removeLineCommand;
        /// <summary>
        /// True between the changing and changed phasage messages; it is read only through
        /// BusyIndicatorVisiblity.
        /// </summary>
        private bool _isLoading;

        /// <summary>
        /// Backing store for SelectedUnassignedPhases. Being readonly, the getter always hands out
        /// this same instance, and the setter copies items into it rather than replacing it.
        /// </summary>
        private readonly ObservableCollection<ILinePhaseViewModel> _selectedUnassignedPhases = new ObservableCollection<ILinePhaseViewModel>();
        #endregion

        // <summary>
        // ConstructorOverloadForUnity
        // downforces (for now) Unity to use this ctor as the default non empty ctor
        // </summary>
        [InjectionConstructor]
        public EnvelopesViewmodel(IScageFile scageFile) : base(scageFile)
        {
            // Starts empty so bindings see a non-null collection before the first Update or
            // data-changed message rebuilds it.
            UnassignedPhases = new RangeObservableCollection<ILinePhaseViewModel>();
            
            // The wrapper gets a callback that raises Module1ShiftedCurves when its data changes.
            // SetDatas later re-points it with SetModel instead of building a new one.
            ValidatableEnvelopesViewModelPhasesEnvelopes = new ObservablePhasagePhasesEnvelopes(_project.Phasage,
                () => Notify(DataChangedType.Module1ShiftedCurves),
                new ValidatablePhasage(_project.Phasage, _project.CalculationParameters));
            AlCalculationCommand = new RelayCommand(AlCalculation);

        }

        #region Properties

        public IObservablePhasagePhasesEnvelopes ValidatableEnvelopesViewModelPhasesEnvelopes { get; }

        /// <summary>
        /// Wraps the unit in brackets, so a unit U gives "[U]" and a missing unit gives "[]".
        /// </summary>
        public string LengthUnit => "[" + LengthUnitWithNoBracket + "]";

        public string LengthUnitWithNoBracket => MeterLengthDataFormater.GetUnit(_projectInfos.UnitSystem) ?? "";
        #endregion Properties

        /// <summary>
        /// Updates this instance.
        /// </summary>
        public override void Update()
        {
            // The base update runs first, then the unassigned list is rebuilt from the current
            // phasage.
            base.Update();

            RefreshUnassignedPhaseList();
        }

        public override void ConnectMessaging()
        {
            base.ConnectMessaging();

            // The static lambdas take the recipient as r, so the registration captures no instance
            // state beyond the registered recipient.
            ServiceLocator.Current.GetInstance<IMessenger>().Register<EnvelopesViewmodel, SourcePhasageDataChangedMessage>(this, static (r, _) => r.OnPhasageDataChangedMessage());
            ServiceLocator.Current.GetInstance<IMessenger>().Register<EnvelopesViewmodel, SourcePhasageDataIsChangingMessage>(this, static (r, _) => r.OnPhasageDataChangingMessage());
        }

        private void OnPhasageDataChangingMessage()
        {
            _isLoading = true;
            this.OnPropertyChanged(nameof(BusyIndicatorVisiblity));
            // The clear is invoked synchronously on the application dispatcher because the
            // collection is bound to the view.
            Application.Current.Dispatcher.Invoke(() => UnassignedPhases.Clear());
        }
        private void OnPhasageDataChangedMessage()
        {
            _isLoading = false;
            OnPropertyChanged("BusyIndicatorVisiblity");
            // Both lists are rebuilt on the dispatcher before the curve notification below is
            // sent.
            Application.Current.Dispatcher.Invoke(() =>
            {
                RefreshUnassignedPhaseList();
                RefreshEnvelopeLines();
            });

            // Mets à jour le graphe
            Notify(DataChangedType.Module1ShiftedCurves);
        }

        /// <summary>
        /// Replaces the collection with a new instance instead of clearing it. Each unassigned
        /// phase is wrapped in a LinePhaseViewModel sharing _context, and the property change is
        /// then raised so bindings pick up the new instance.
        /// </summary>
        private void RefreshUnassignedPhaseList()
        {
            // Récupère les phases non assignées
            UnassignedPhases = new RangeObservableCollection<ILinePhaseViewModel>();
            UnassignedPhases.AddRange(
                _phasage.GetUnassignedPhases().ToList().Select(x => new LinePhaseViewModel(x, _context))
            );

            OnPropertyChanged(nameof(UnassignedPhases));
        }

        public RangeObservableCollection<ILinePhaseViewModel> UnassignedPhases { get; private set; }

        public IList SelectedUnassignedPhases
        {
            get { return _selectedUnassignedPhases; }
            // Each item is cast to ILinePhaseViewModel, so a null value or an item of another type
            // throws. ShowAssignSeveralPhases is re-raised afterwards because it depends on the
            // count.
            set
            {
                _selectedUnassignedPhases.Clear();
                foreach (var item in value)
                    _selectedUnassignedPhases.Add((ILinePhaseViewModel)item);
                OnPropertyChanged(nameof(ShowAssignSeveralPhases));
            }
        }

        /// <summary>
        /// True as soon as at least one unassigned phase is selected.
        /// </summary>
        public bool ShowAssignSeveralPhases => SelectedUnassignedPhases != null && SelectedUnassignedPhases.Count > 0;

        public ICommand AssignEnvelopeToSeveralPhasesCommand
        {
            get
            {
                if (_assignEnvelopeToSeveralPhasesCommand == null)
                {
                    _assignEnvelopeToSeveralPhasesCommand = new RelayCommand<ILineEnvelopeViewModel>(AssignEnvelopeToSeveralPhases);
                }

                return _assignEnvelopeToSeveralPhasesCommand;
            }
        }

        /// <summary>
        /// Points every selected phase at the given envelope, then broadcasts
        /// SourcePhasageDataChangedMessage. Once registered, this instance handles that message
        /// too, rebuilding both lists and redrawing the curves.
        /// </summary>
        private void AssignEnvelopeToSeveralPhases(ILineEnvelopeViewModel envelope)
        {
            foreach (var linePhase in _selectedUnassignedPhases)
                linePhase.Phase.RefEnvelope = envelope.Envelope;

            ServiceLocator.Current.GetInstance<IMessenger>().Send(new SourcePhasageDataChangedMessage());
        }

        public ICommand ReloadResultsCommand
        {
            get
            {
                if (_reloadResultsCommand == null)
                {
                    _reloadResultsCommand = new RelayCommand(ReloadResults);
                }
                return _reloadResultsCommand;
            }
        }

        public ICommand AddLineCommand
        {
            get
            {
                if (_addLineCommand == null)
                {
                    _addLineCommand = new RelayCommand(AddLine);
                }
                return _addLineCommand;
            }
        }

        /// <summary>
        /// The logger and messenger are resolved on each call. The curve notification is sent
        /// whether or not loading reported an error.
        /// </summary>
        private void ReloadResults()
        {
            var _logger = CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoggerService>();
            var _messenger = CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>();

            // Chargement des résultats du Layer
            _logger.Info("ReloadResults");
            string loadingResultsError;
            LoadsResultsService.LoadsResults(_project, out loadingResultsError);

            _logger.Info("Results loaded");

            // A non-empty error string opens an error dialog, but the rest of the reload still
            // completes.
            if (!string.IsNullOrEmpty(loadingResultsError))
            {
                _messenger.Send(new OnErrorDialogMessage(loadingResultsError, null));
            }

            _messenger.Send(new DataChangedMessage(DataChangedType.Module1ShiftedCurves));
        }

        #region ISelectedList

        /// <summary>
        /// The base class swaps in the new file first, so _project already refers to it when the
        /// wrapper is re-pointed.
        /// </summary>
        public override void SetDatas(IScageFile scageFile)
        {
            base.SetDatas(scageFile);
            ValidatableEnvelopesViewModelPhasesEnvelopes.SetModel(_project.Phasage, new ValidatablePhasage(_project.Phasage, _project.CalculationParameters));

            // At least one line must be in the collection.
            if (_project.Phasage.Envelopes.Count == 0)
            {
                // Keeps at least one envelope. On an empty project, AddLine creates one named
                // "Env. 1".
                AddLine();
            }
            
            // If nothing is selected, the first envelope becomes the selection, so a freshly
            // loaded project always has one when envelopes exist.
            if ( _project.Phasage.SelectedEnvelope == null && _project.Phasage.Envelopes.Count > 0 ) 
            {
                _project.Phasage.SelectedEnvelope = _project.Phasage.Envelopes[0];
            }
        }

        #endregion ISelectedList

        /// <summary>
        /// Routes base-class notifications through the messenger, so any registered listener
        /// receives them.
        /// </summary>
        protected override void Notify(DataChangedType changedType)
        {
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(changedType));
        }

        /// <summary>
        /// Gets or sets the offset.
        /// </summary>
        /// <value>
        /// The offset.
        /// </value>
        public Length OffsetValue
        {
            get => _phasage.PhasageParameters.Offset;
            set
            {
                // Writes straight to the phasage parameters. Both OffsetValue and Offset are
                // raised so the raw value and the validated view refresh together.
                _phasage.PhasageParameters.Offset = value;
                OnPropertyChanged(nameof(OffsetValue));
                OnPropertyChanged(nameof(Offset));
            }
        }

        public ICommand RemoveLineCommand
        {
            get
            {
                if (_removeLineCommand == null)
                {
                    // The argument is a 1-based line number. CanExecute is false while only one
                    // envelope remains, which keeps the list from becoming empty.
                    _removeLineCommand = new RelayCommand<int>(x => RemoveLine(x), x => _phasage.Envelopes.Count > 1);
                }

                return _removeLineCommand;
            }
        }

        public Visibility BusyIndicatorVisiblity => _isLoading ? Visibility.Visible : Visibility.Collapsed;

        public IObservableProperty<Length> Offset => ValidatableEnvelopesViewModelPhasesEnvelopes.Offset;

        public override void Refresh()
        {
            base.Refresh();
            // Re-validates the wrapper before the offset and selection properties are re-raised.
            ValidatableEnvelopesViewModelPhasesEnvelopes.Validate(false);
            OnPropertyChanged(nameof(OffsetValue));
            OnPropertyChanged(nameof(Offset));

            OnPropertyChanged(nameof(ShowAssignSeveralPhases));
        }

        /// <summary>
        /// Gets the al calculation command.
        /// </summary>
        /// <value>
        /// The al calculation command.
        /// </value>
        public RelayCommand AlCalculationCommand { get; }

        /// <summary>
        /// Als the calculation.
        /// </summary>
        private void AlCalculation()
        {
            // Rectangular sections use thickness × 0.81 × cotθ / 2. For example, a thickness of
            // 0.5 m with cotθ 1.0 gives 0.2025 m.
            if (_project.CalculationParameters.SectionType == ScageBusinessLibrary.CalcParameters.WallSectionType.Rectangular)
            {
                Offset.Value = Length.FromMeters(
                _project.CalculationParameters.RectangularSectionGeometry.Thickness.Meters * 0.81 * _project.WallMaterial.ConcreteDesignParameters.CotgTheta / 2.0);
            }
            else
            {
                // Circular sections use diameter / 2 × 0.81 × cotθ. For example, a diameter of 1.0
                // m with cotθ 1.0 gives 0.405 m. Both results go through Offset.Value, the
                // observable property.
                Offset.Value = Length.FromMeters(_project.CalculationParameters.CircularSectionGeometry.Diameter.Meters / 2.0 * 0.81 * _project.WallMaterial.ConcreteDesignParameters.CotgTheta);
            }

            OnPropertyChanged(nameof(Offset));

        }

        /// <summary>
        /// Adds an envelope line.
        /// </summary>
       private void AddLine()
        {
            // A new envelope instance is resolved from the container and added before naming. The
            // name and line number come from the count after adding, so the third envelope becomes
            // "Env. 3" with number 3, regardless of existing names.
            IEnvelope envelope = CommonServiceLocator.ServiceLocator.Current.GetInstance<IEnvelope>();
            _phasage.AddEnvelope(envelope);
            var idLine = _phasage.Envelopes.Count;
            envelope.Name = "Env. " + idLine;
            var linePhaseViewModel = new LineEnvelopeViewModel(idLine, envelope, _context);
            EnvelopeLines.Add(linePhaseViewModel);
            OnPropertyChanged(nameof(EnvelopeLines));
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
        }

        /// <summary>
        /// Removes the envelope line number i.
        /// </summary>
        /// <param name="i">The line number to remove.</param>
        private void RemoveLine(int i)
        {
            // i is the 1-based line number; zero or a negative value does nothing.
            if (i <= 0)
                return;

            // Renumbers the lines after the removed one. With four lines and i = 2, the lines at
            // indices 2 and 3 become numbers 2 and 3, and then index 1 is removed.
            for (int j = i; j < EnvelopeLines.Count; j++)
            {
                EnvelopeLines[j].Number--;
            }
            EnvelopeLines.RemoveAt(i - 1);
            // The envelope at the same position in the phasage is removed, so the order of
            // EnvelopeLines and Envelopes is relied on to match.
            _phasage.RemoveEnvelope(_phasage.Envelopes[i - 1]);

            // Both lists are rebuilt from the model, then the curve and refresh messages are sent.
            RefreshEnvelopeLines();
            RefreshUnassignedPhaseList();
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1ShiftedCurves));
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
        }
        #region IDropTarget
        public void DragOver(IDropInfo dropInfo)
        {
            // Without a target row, no highlight or effect is set.
            if (dropInfo.TargetItem == null)
                return;

            // The only payload rejected is a List<object> holding some item that is not a
            // LinePhaseViewModel. Every other payload, including an empty list, gets the highlight
            // and Move effect.
            if (!(dropInfo.Data is IPhase or List<IPhase> or ILinePhaseViewModel))
            {
                if (dropInfo.Data is List<object> asList && asList.Any(x => !(x is LinePhaseViewModel)))
                    return;
            }
            dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
            dropInfo.Effects = DragDropEffects.Move;
        }

        public void Drop(IDropInfo dropInfo)
        {
            if (dropInfo.TargetItem == null)
                return;

            #region Détermine la phase à transférer dans un envelope
            // Builds the list of phases to move. A List<object> counts only when all its items are
            // Phase or all are LinePhaseViewModel, and any other payload leaves phases null so the
            // drop ends below.
            List<IPhase> phases = null;

            if (dropInfo.Data is IPhase phase)
            {
                phases = new List<IPhase>() { phase };
            }
            else if (dropInfo.Data is ILinePhaseViewModel linePhase)
            {
                phases = new List<IPhase>() { linePhase.Phase };
            }
            else if (dropInfo.Data is List<object> asList)
            {
                if (asList.Count == 0)
                {
                    return;
                }
                else if (asList.All(x => x is Phase))
                {
                    phases = asList.Select(x => x as IPhase).ToList();
                }
                else if (asList.All(x => x is LinePhaseViewModel))
                {
                    phases = asList.Select(x => (x as LinePhaseViewModel).Phase).ToList();
                }
            }
            #endregion

            if (phases == null)
                return;

            var target = dropInfo.TargetItem;

            // Si cible est une ligne d'envelope concrete par exemple, on affecte la phase à cet envelope.
            switch (target)
            {
                // Dropping on an envelope line assigns all phases to that envelope. The selection
                // then moves to the envelope whose Number matches it.
                case ILineEnvelopeViewModel targetItem:
                    {
                        phases.ForEach(x => x.RefEnvelope = targetItem.Envelope);
                        ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1ShiftedCurves));
                        _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope = _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.Envelopes.FindFirst(n => n.Number == targetItem.Envelope.Number);

                        break;
                    }
                default:
                    {
                        // Dropping on a phase row that already has an envelope moves the dropped
                        // phases into that same envelope and selects it.
                        IPhase targetPhase = dropInfo.TargetItem as IPhase;
                        if (dropInfo.TargetItem is ILinePhaseViewModel)
                            targetPhase = ((ILinePhaseViewModel)dropInfo.TargetItem).Phase;

                        if (targetPhase?.RefEnvelope != null)
                        {
                            phases.ForEach(x => x.RefEnvelope = targetPhase.RefEnvelope);
                            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1ShiftedCurves));
                            _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope = _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.Envelopes.FindFirst(n => n.Number == targetPhase.RefEnvelope.Number);
                            break;
                        }

                        // Otherwise all dropped phases are unassigned. The curve notification is
                        // sent only if some phase was on the selected envelope or had none, since
                        // ?? true counts a null RefEnvelope. For example, two phases both on a
                        // non-selected envelope send nothing.
                        var phasesWithEnvelope = phases.Any(x => x.RefEnvelope?.Equals(_project.Phasage.SelectedEnvelope) ?? true);

                        phases.ForEach(x => x.RefEnvelope = null);

                        if (phasesWithEnvelope)
                            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1ShiftedCurves));

                        break;
                    }
            }


            // Every completed drop ends by rebuilding both lists and raising SelectedEnvelope,
            // which the branches above may have changed.
            RefreshEnvelopeLines();
            RefreshUnassignedPhaseList();
            OnPropertyChanged(nameof(SelectedEnvelope));
        }

        /// <summary>
        /// Left empty because only DragOver and Drop need behaviour here.
        /// </summary>
        public void DragEnter(IDropInfo dropInfo)
        {
        }

        public void DragLeave(IDropInfo dropInfo)
        {
        }
        #endregion IDropTarget
    }
}
