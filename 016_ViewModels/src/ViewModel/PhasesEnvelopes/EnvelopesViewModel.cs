/*
 * Drives an envelope table for a project's phasage. It keeps a rebuilt list of phases that have no
 * envelope, and lets the user assign phases to envelope lines by drag and drop or through a
 * command for the selected rows. It also adds and removes envelope lines and edits the offset,
 * either directly or from the section geometry. Once ConnectMessaging has registered the handlers,
 * a SourcePhasageDataIsChangingMessage and SourcePhasageDataChangedMessage pair brackets outside
 * changes: the first shows the busy indicator and empties the list, the second hides it and
 * rebuilds both lists. Model edits made here are announced with a DataChangedMessage of type
 * Module1ShiftedCurves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Common;
using GongSolutions.Wpf.DragDrop;
using Unity;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.ObservableModels;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using WPFLocalizeExtension.Engine;
using SydeNo.Logging;
using SydeNo.ModelUtils;
using Providers;
using Providers.DataFormater;
using Providers.Validation;
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using SydeNo.Localisation;
using SydeNo.ObservableObjects;
using SydeNo.Threading;
using CommonServiceLocator;
using Phase = ScageBusinessLibrary.Phasage.Phase;

namespace ViewModels.ViewModel.PhasesEnvelopes
{
    public class EnvelopesViewModel : EnvelopeSelectionHandlerViewModel, IEnvelopesViewModel, IDropTarget
    {
        #region Constructors

        [InjectionConstructor]
        public EnvelopesViewModel(IScageFile scageFile) : base(scageFile)
        {
            // The wrapper runs the callback when it reports a change, so wrapper edits are sent as
            // a Module1ShiftedCurves DataChangedMessage through Notify.
            ValidatableEnvelopesViewModelPhasesEnvelopes = new ObservablePhasagePhasesEnvelopes(Project.Phasage, () =>
            {
                Notify(DataChangedType.Module1ShiftedCurves);
            }, new ValidatablePhasage(Project.Phasage, Project.CalculationParameters, false));

            AlCalculationCommand = new RelayCommand(AlCalculation);
        }

        #endregion

        /// <summary>
        /// Rows are LinePhaseViewModel instances created and disposed by this class, both in
        /// RefreshUnassignedPhaseList and in ManagedDispose.
        /// </summary>
        public RangeObservableCollection<ILinePhaseViewModel> UnassignedPhases { get; } = new();

        public IObservablePhasagePhasesEnvelopes ValidatableEnvelopesViewModelPhasesEnvelopes { get; }

        public string LengthUnit => $"[{LengthUnitWithNoBracket}]";

        /// <summary>
        /// A null unit from the formatter falls back to an empty text, so LengthUnit never holds a
        /// null inside its brackets.
        /// </summary>
        public string LengthUnitWithNoBracket => MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem)?? "";

        #region Methods

        public override void Update()
        {
            base.Update();
            // Runs after base.Update so the unassigned list is built from the data the base has
            // just updated.
            RefreshUnassignedPhaseList();
        }

        public override void ConnectMessaging()
        {
            base.ConnectMessaging();
            // The handler receives the recipient as r, so the lambda calls back into this instance
            // without capturing it.
            ServiceLocator.Current.GetInstance<IMessenger>().Register<EnvelopesViewModel, SourcePhasageDataChangedMessage>(
                this,
                (r, m) => r.OnPhasageDataChangedMessage()
            );
            ServiceLocator.Current.GetInstance<IMessenger>().Register<EnvelopesViewModel, SourcePhasageDataIsChangingMessage>(
                this,
                (r, m) => r.OnPhasageDataChangingMessage()
            );

        }

        private readonly ObservableCollection<ILinePhaseViewModel> _selectedUnassignedPhases = new();

        /// <summary>
        /// Raises BusyIndicatorVisiblity before the list is touched so the indicator shows while
        /// the phasage is being changed elsewhere; the clear goes through the application
        /// dispatcher because the collection is bound to the view.
        /// </summary>
        private void OnPhasageDataChangingMessage()
        {
            _isLoading = true;
            OnPropertyChanged(nameof(BusyIndicatorVisiblity));

            DispatcherHelper.SafeInvoke(Application.Current.Dispatcher, () =>
            {
                UnassignedPhases.Clear();
            });
        }
        
        /// <summary>
        /// Counterpart of OnPhasageDataChangingMessage: it clears the busy flag, rebuilds the
        /// unassigned phases and envelope lines on the dispatcher, then announces
        /// Module1ShiftedCurves.
        /// </summary>
        private void OnPhasageDataChangedMessage()
        {
            _isLoading = false;
            OnPropertyChanged(nameof(BusyIndicatorVisiblity));
            DispatcherHelper.SafeInvoke(Application.Current.Dispatcher, () =>
            {
                RefreshUnassignedPhaseList();
                RefreshEnvelopeLines();
            });
            Notify(DataChangedType.Module1ShiftedCurves);
        }
        
        /// <summary>
        /// Rebuilds the list from scratch: existing rows are disposed, then each phase returned by
        /// Phasage.GetUnassignedPhases gets a new LinePhaseViewModel bound to _context. AddRange
        /// inserts the whole batch at once.
        /// </summary>
        private void RefreshUnassignedPhaseList()
        {
            foreach (var phase in UnassignedPhases)
            {
                phase?.Dispose();
            }
            UnassignedPhases.Clear();

            var list = Phasage.GetUnassignedPhases()
                .ToList()
                .Select(x => (new LinePhaseViewModel(x, _context)))
                .ToList();

            UnassignedPhases.AddRange(list);
            
            OnPropertyChanged(nameof(UnassignedPhases));
            
        }

        public IList SelectedUnassignedPhases
        {
            get => _selectedUnassignedPhases;
            // Selected rows are only replaced, not disposed: they stay owned by UnassignedPhases.
            // Each entry in value must be an ILinePhaseViewModel, or the cast in the foreach throws.
            set
            {
                _selectedUnassignedPhases.Clear();
                foreach (ILinePhaseViewModel newItem in value)
                    _selectedUnassignedPhases.Add(newItem);
                // ShowAssignSeveralPhases is computed from the selection, so it has to be
                // re-raised on every replacement.
                OnPropertyChanged(nameof(ShowAssignSeveralPhases));
            }
        }

        public bool ShowAssignSeveralPhases
        {
            get
            {
                // True as soon as one unassigned row is selected, which shows the bulk-assign
                // control.
                return SelectedUnassignedPhases != null &&  SelectedUnassignedPhases.Count > 0;
            }
        }

        private ICommand _assignEnvelopeToSeveralPhasesCommand;
        public ICommand AssignEnvelopeToSeveralPhasesCommand
        {
            get
            {
                // Built once on first read. The parameter is the target envelope line and must not
                // be null, because its Envelope is read for each selected phase.
                _assignEnvelopeToSeveralPhasesCommand ??= new RelayCommand<ILineEnvelopeViewModel>(
                    envelope =>
                    {
                        foreach (var item in _selectedUnassignedPhases)
                        {
                            item.Phase.RefEnvelope = envelope.Envelope;
                        }
                        
                        // Sending the source-changed message runs OnPhasageDataChangedMessage on
                        // registered instances, which rebuilds the lists and takes the assigned
                        // rows out of the unassigned list.
                        ServiceLocator.Current.GetInstance<IMessenger>()
                            .Send(new SourcePhasageDataChangedMessage());
                    });
                return _assignEnvelopeToSeveralPhasesCommand;
            }
        }

        private ICommand _reloadResultsCommand;

        public ICommand ReloadResultsCommand
        {
            get
            {
                _reloadResultsCommand ??= new RelayCommand(ReloadResults);
                return _reloadResultsCommand;
            }
        }

        private ICommand _addLineCommand;

        /// <summary>
        /// Command : add an envelop line at the bottom of the list
        /// </summary>
        public ICommand AddLineCommand
        {
            get
            {
                _addLineCommand ??= new RelayCommand(AddLine);
                return _addLineCommand;
            }
        }

        private void ReloadResults()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("ReloadResults");

            // Loads the results into Project and reports failure only through errorText; an empty
            // or null text means no dialog is shown.
            LoadsResultsService.LoadsResults(Project, out var errorText);
            
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("Results loaded");

            if (!string.IsNullOrEmpty(errorText))
            {
                // Only the localized CannotOpen3DProject text is shown as a warning; any other
                // error text opens an error dialog.
                if (errorText == LocalizationProvider.Get("CannotOpen3DProject"))
                {
                    ServiceLocator.Current.GetInstance<IMessenger>()
                        .Send(new OnWarningDialogMessage(errorText));
                }
                else
                {
                    ServiceLocator.Current.GetInstance<IMessenger>()
                        .Send(new OnErrorDialogMessage(errorText));
                }
            }
            
            // trigger a refresh of the result
            ServiceLocator.Current.GetInstance<IMessenger>()
                .Send(new DataChangedMessage(DataChangedType.Module1ShiftedCurves, nameof(ReloadResults)));
        }
        
        public override void SetDatas(IScageFile scageFile)
        {
            base.SetDatas(scageFile);
            // Rebinds the existing wrapper to the new project's phasage instead of replacing it,
            // so bindings to ValidatableEnvelopesViewModelPhasesEnvelopes stay valid.
            ValidatableEnvelopesViewModelPhasesEnvelopes.SetModel(Project.Phasage, new ValidatablePhasage(Project.Phasage, Project.CalculationParameters, false));
            if (Project.Phasage.Envelopes.Count == 0)
                AddLine();    // we need at least one line in the envelop table
            
            // Runs after AddLine so a project that had no envelope gets its new "Env. 1" selected.
            if(Project.Phasage.SelectedEnvelope == null && Project.Phasage.Envelopes.Count > 0)
                Project.Phasage.SelectedEnvelope = Project.Phasage.Envelopes[0];
        }

        protected override void Notify(DataChangedType changedType)
        {
            // The sender name is passed with the change type so receivers can tell where the
            // message came from.
            ServiceLocator.Current.GetInstance<IMessenger>()
                .Send(new DataChangedMessage(changedType,nameof(Notify)));
        }

        public Length OffsetValue
        {
            // Reads and writes the model's PhasageParameters.Offset directly. The setter re-raises
            // Offset too, so views bound to either property re-read the value.
            get => Phasage.PhasageParameters.Offset;
            set
            {
                Phasage.PhasageParameters.Offset = value;
                OnPropertyChanged(nameof(OffsetValue));
                OnPropertyChanged(nameof(Offset));
            }
        }

        private ICommand? _removeLineCommand;
        public ICommand RemoveLineCommand
        {
            get
            {
                // The parameter is a 1-based line number, as RemoveLine subtracts one. CanExecute
                // is false when only one envelope is left, which keeps the table from going empty,
                // the same rule SetDatas enforces on load.
                _removeLineCommand??= new RelayCommand<int>((x) => { RemoveLine(x); }, (x) => Phasage.Envelopes.Count > 1);
                return _removeLineCommand;
            }
        }

        private bool _isLoading;

        /// <summary>
        /// Visible only between a data-is-changing message and the following data-changed message.
        /// </summary>
        public Visibility BusyIndicatorVisiblity
        {
            get
            {
                if (_isLoading)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        public IObservableProperty<Length> Offset => ValidatableEnvelopesViewModelPhasesEnvelopes.Offset;

        #endregion

        public override void Refresh()
        {
            base.Refresh();
            // Revalidates the wrapper, then re-raises the offset and bulk-assign properties, which
            // depend on model state the base refresh may have changed.
            ValidatableEnvelopesViewModelPhasesEnvelopes.Validate(false);
            OnPropertyChanged(nameof(OffsetValue));
            OnPropertyChanged(nameof(Offset));
            OnPropertyChanged(nameof(ShowAssignSeveralPhases));
        }

        #region AlCalculation

        public RelayCommand AlCalculationCommand { get; }

        /// <summary>
        /// Sets the offset to 0.81 × cot θ × half the section depth: half the thickness for a
        /// rectangular section, half the diameter otherwise. For example, a thickness of 0.4 m and
        /// cot θ of 2.5 give 0.4 × 0.81 × 2.5 / 2 = 0.405 m. The value is written through the
        /// Offset wrapper, not through OffsetValue.
        /// </summary>
        private void AlCalculation()
        {
            if (Project.CalculationParameters.SectionType == WallSectionType.Rectangular)
            {
                Offset.Value = Length.FromMeters(Project.CalculationParameters.RectangularSectionGeometry.Thickness.Meters * 0.81 * Project.WallMaterial.ConcreteDesignParameters.CotgTheta/2);
            }
            else
            {
                Offset.Value = Length.FromMeters(Project.CalculationParameters.CircularSectionGeometry.Diameter.Meters / 2*0.81*Project.WallMaterial.ConcreteDesignParameters.CotgTheta);
            }
            OnPropertyChanged(nameof(Offset));
        }

        #endregion

        #region Envelops

        private void AddLine()
        {
            // The new envelope is resolved from the service locator and added to the phasage
            // before it is named, so its number equals the new envelope count.
            var env = ServiceLocator.Current.GetInstance<IEnvelope>();  
            Phasage.AddEnvelope(env);
            var number = Phasage.Envelopes.Count;
            // The name follows the count: with two envelopes already present, the new one is named
            // "Env. 3" and its line gets number 3.
            env.Name = "Env. " + number;
            var l = new LineEnvelopeViewModel(number, env, _context);
            EnvelopeLines.Add(l);
            OnPropertyChanged(nameof(EnvelopeLines));
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());  
        }

        private void RemoveLine(int i)
        {
            if (i <= 0)
            {
                return;
            }

            for (var j = i; j < EnvelopeLines.Count; j++)
            {
                EnvelopeLines[j].Number--;
            }

            EnvelopeLines[i - 1].Dispose();
            EnvelopeLines.RemoveAt(i - 1);
            // Removes the model envelope at the same index as the line, so EnvelopeLines and
            // Phasage.Envelopes must be in the same order.
            Phasage.RemoveEnvelope(Phasage.Envelopes[i - 1]);
            // Both lists are rebuilt from the model after the removal, then the curves and the
            // general view are told to refresh.
            RefreshEnvelopeLines();
            RefreshUnassignedPhaseList();
            
            ServiceLocator.Current.GetInstance<IMessenger>
                    ().Send(new DataChangedMessage(DataChangedType.Module1ShiftedCurves, 
                        nameof(RemoveLine))
                    );
            
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());  
            
        }

        #endregion
        
        #region Drag and Drop

        /// <summary>
        /// Allows a move with a highlight over any non-null target. A List&lt;object&gt; is refused
        /// only when it contains an item that is not a LinePhaseViewModel.
        /// </summary>
        public void DragOver(IDropInfo dropInfo)
        {
            if (dropInfo.TargetItem == null) return; // Do nothing if target is null
            
            // Check if the dragged item is one of the allowed types
            if (!(dropInfo.Data is IPhase) &&
                !(dropInfo.Data is List<IPhase>) &&
                !(dropInfo.Data is ILinePhaseViewModel))
            {
                // If it's not a Phase but a list of objects, check its content
                if (dropInfo.Data is List<object> objList)
                {
                    if (objList.Any(x => !(x is LinePhaseViewModel)))
                        return;  // Exit if any object in the list is not valid
                }
            }


            dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
            dropInfo.Effects = DragDropEffects.Move;
        }

        /// <summary>
        /// Turns the dragged data into phases, then assigns them according to the target. A
        /// List&lt;object&gt; must be all Phase or all LinePhaseViewModel; an empty or mixed list
        /// leaves phasesToAssign null and the drop is ignored.
        /// </summary>
        public void Drop(IDropInfo dropInfo)
        {
            if (dropInfo.TargetItem == null) 
                return; // Do nothing if target is null

            List<IPhase>? phasesToAssign = null;

            // Get the dragged phase(s)
            if (dropInfo.Data is IPhase phase)
            {
                phasesToAssign = new List<IPhase> { phase };
            }
            else if (dropInfo.Data is ILinePhaseViewModel viewModel)
            {
                phasesToAssign = new List<IPhase> { viewModel.Phase };
            }
            else if (dropInfo.Data is List<object> objList)
            {
                if (objList.Count == 0) 
                    return; // No items dragged

                if (objList.All(x => x is Phase))
                {
                    phasesToAssign = objList.Select(x => x as IPhase).ToList();
                }
                else if (objList.All(x => x is LinePhaseViewModel))
                {
                    phasesToAssign = objList.Select(x => (x as LinePhaseViewModel).Phase).ToList();
                }
            }

            if (phasesToAssign == null) 
                return; // If no phases were retrieved, exit

            // Get the drop target
            var targetItem = dropInfo.TargetItem;

            // Case 1: Dragging onto an envelope
            if (targetItem is ILineEnvelopeViewModel line)
            {
                // The target envelope is then selected by matching Number in the current case's
                // phasage.
                phasesToAssign.ForEach(x => x.RefEnvelope = line.Envelope);
                ServiceLocator.Current.GetInstance<IMessenger>()
                    .Send(new DataChangedMessage(DataChangedType.Module1ShiftedCurves, nameof(Drop)));
                
                // Sélectionne l'enveloppe cible
                _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope = _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.Envelopes.FindFirst(n => n.Number == line.Envelope.Number);
            }
            // Case 2: Dragging onto a phase that already has an assigned envelope
            else
            {
                // The target may be a raw phase or a phase row; in both cases the dragged phases
                // join the envelope of the phase they were dropped on.
                IPhase? targetPhase = dropInfo.TargetItem as IPhase;
                if (dropInfo.TargetItem is ILinePhaseViewModel linePhase) 
                    targetPhase = linePhase.Phase;

                if (targetPhase?.RefEnvelope != null)
                {
                    phasesToAssign.ForEach(x => x.RefEnvelope = targetPhase.RefEnvelope);
                    ServiceLocator.Current.GetInstance<IMessenger>()
                        .Send(new DataChangedMessage(DataChangedType.Module1ShiftedCurves, nameof(Drop)));
            
                        // Sélectionne l'enveloppe cible
                        _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope =
                            _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.Envelopes.FindFirst(n =>
                                n.Number == targetPhase.RefEnvelope.Number);
                }
                // Case 3: Dragging onto a phase that does NOT have an assigned envelope → Unassign the phase
                else
                {
                    // The change message is sent only if some dragged phase had no envelope or was
                    // on the selected envelope. With one phase on selected envelope A and one on
                    // B, changed is true; with both on a non-selected B it is false, so no message
                    // is sent.
                    bool changed = phasesToAssign.Any(x => x.RefEnvelope?.Equals(Project.Phasage.SelectedEnvelope) ?? true);
                    phasesToAssign.ForEach(x => x.RefEnvelope = null);
                    if (changed)
                    {
                        ServiceLocator.Current.GetInstance<IMessenger>()
                            .Send(new DataChangedMessage(DataChangedType.Module1ShiftedCurves, nameof(Drop)));  
                    }
                }
            }
            
            // Every accepted drop rebuilds both lists and re-raises SelectedEnvelope, which cases
            // 1 and 2 may have changed.
            RefreshEnvelopeLines();
            RefreshUnassignedPhaseList();
            OnPropertyChanged(nameof(SelectedEnvelope));
        }

        /// <summary>
        /// DragEnter and DragLeave are required by IDropTarget; all feedback is set in DragOver.
        /// </summary>
        public void DragEnter(IDropInfo dropInfo)
        {
        }

        public void DragLeave(IDropInfo dropInfo)
        {
        }

        #endregion

        /// <summary>
        /// Disposes the unassigned rows this class created, after the base has disposed its own
        /// resources.
        /// </summary>
        protected override void ManagedDispose()
        {
            base.ManagedDispose();
            foreach (var phase in UnassignedPhases)
            {
                phase.Dispose();
            }
        }
    }
}
