/*
 * Edits one calculator "line" for a circular section: its design parameters, a longitudinal bar
 * editor, a transversal zone editor and a list of load rows with result views. Loads mirrors
 * DesignParameters.Loads one-to-one. AddLine, DuplicateLine and RemoveLine change both lists at
 * the same index, and Update rebuilds every row view model from the model, numbering the rows from
 * 1. Refresh rebuilds the validation wrapper, the drawing scale and the drawing service, forces a
 * valid result tab and raises change notifications down to the child view models. Selecting a load
 * rebuilds its result view, and ShowResults depends on that result.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommonServiceLocator;
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Wall;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.Localisation;
using SydeNo.Licence;
using SydeNo.ObservableObjects;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.ObservableModels;
using ViewModels.ViewModel.CircularCage;
using ObservableCircularDesignParameters = ViewModels.ObservableModels.ObservableCircularDesignParameters;
using CircularLongitudinalBarViewModel = ViewModels.ViewModel.CircularCage.CircularLongitudinalBarViewModel;
using CircularTransversalZoneViewModel = ViewModels.ViewModel.CircularCage.CircularTransversalZoneViewModel;
using LineDesignViewModel = ViewModels.ViewModel.Data.LineDesignViewModel<ScageBusinessLibrary.Wall.ICircularDesignParameters>;

namespace ViewModels.ViewModel.Calculator.Circular
{
    public class CircularLineDesignViewModel : LineDesignViewModel, ICircularLineDesignViewModel
    {
        /// <summary>
        /// Scale for the section drawing, recomputed by SetScale on every Refresh.
        /// </summary>
        private IScalingParameters _modelScale;

        private ICircularLoadViewModel? _selectedLoad;
        private ICommand _addLineCommand;

        private ICommand _duplicateLineCommand;

        private ICommand _removeLineCommand;

        /// <summary>
        /// Top-level result tab (bending, shear or crack opening). The setter triggers Refresh.
        /// </summary>
        private CalculatorCircularDesignResultType _resultType;

        public ObservableCollection<ICircularLoadViewModel> Loads { get; protected set; } = new();

        public CircularLineDesignViewModel(int lineNb, IScageFile context,    ICircularDesignParameters param, Action onChanged) : base(lineNb, context, param,
            onChanged)
        {
            // Wraps the design parameters in an observable model whose changes call onChanged,
            // validated against the calculator and the project infos.
            ValidatableLineDesign = new ObservableCircularDesignParameters(DesignParameters, onChanged,
                new ValidatableCircularDesignParameters(DesignParameters, _context.ReinforcedConcreteCalculator,
                    _context.ProjectInfos, true));
            // The bar editor gets a null isSelected callback.
            LongitudinalBar =
              new CalculatorCircularLongitudinalBarViewModel(DesignParameters,DesignParameters.LongitudinalBar, context, null);
            TransversalZone = new CalculatorCircularTransversalZoneViewModel(DesignParameters.TransversalZone, context);

            if (string.IsNullOrEmpty(param.Name))
                param.Name = $"{LocalizationProvider.Get("Calcul")} {Number}";

            // A model without loads gets one empty row from AddLine. Otherwise Update builds the
            // rows from the existing loads. Either way the first row is then selected through the
            // field, which skips ResetResult and Refresh, and the single Refresh below runs once
            // everything exists.
            Loads.Clear();

            if (!param.Loads.Any())
            {
                AddLine();
                _selectedLoad = Loads[0];
            }
            else
            {
                Update();
                _selectedLoad = Loads[0];
            }

            Refresh();
        }

        public ICircularLongitudinalBarViewModel LongitudinalBar { get; set; }

        public ICircularTransversalZoneViewModel TransversalZone { get; set; }

        public IObservableCircularDesignParameters ValidatableLineDesign { get; }

        public IObservableProperty<string> Name => ValidatableLineDesign.Name;

        public IObservableProperty<Pressure> SigmaLimSls => ValidatableLineDesign.SigmaLimSls;

        public IObservableProperty<Length> MinimalDistanceWithWall => ValidatableLineDesign.MinimalDistanceWithWall;

        public IDrawingService<ICircularDesignParameters,IReinforcedConcreteCalculator> LongitudinalBarsDrawingService { get; private set; }

        /// <summary>
        /// True only when the selected row has a result view, which ResetResult builds only if that
        /// row has a computed result.
        /// </summary>
        public bool ShowResults => _selectedLoad?.Result != null;

        public override bool IsEvaluationLicence => ServiceLocator.Current.GetInstance<ILicenceProvider>().IsEvaluation;

        
        public ICircularLoadViewModel? SelectedLoad
        {
            get => _selectedLoad;
            // Each selection rebuilds the row's result view from its current result and then
            // refreshes the whole line.
            set
            {
                _selectedLoad = value;
                _selectedLoad?.ResetResult();
                Refresh();
            }
        }

        public ICommand AddLineCommand
        {
            get
            {
                // Commands are created lazily with ??= so that bindings always receive the same
                // instance.
                return _addLineCommand ??= new RelayCommand(() =>
                {
                    AddLine();
                });
            }
        }

        public ICommand DuplicateLineCommand
        {
            get
            {
                return _duplicateLineCommand ??= new RelayCommand<ICircularLoadViewModel>(DuplicateLine);
            }
        }

        public ICommand RemoveLineCommand
        {
            get
            {
                return _removeLineCommand ??= new RelayCommand<ICircularLoadViewModel>(RemoveLine);
            }
        }

        public CalculatorCircularDesignResultType ResultType
        {
            get => _resultType;
            set
            {
                _resultType = value;
                Refresh();
            }
        }

        private ICommand _changeToBendingCommand;
        public ICommand ChangeToBendingCommand
        {
            get
            {
                return _changeToBendingCommand ??= new RelayCommand(() =>
                {
                    ResultType = CalculatorCircularDesignResultType.Bending;
                });
            }
        }

        private ICommand _changeToShearCommand;
        public ICommand ChangeToShearCommand
        {
            get
            {
                return _changeToShearCommand ??= new RelayCommand(() =>
                {
                    ResultType = CalculatorCircularDesignResultType.Shear;
                });
            }
        }

        private ICommand _changeToCrackOpeningCommand;
        public ICommand ChangeToCrackOpeningCommand
        {
            get
            {
                return _changeToCrackOpeningCommand ??= new RelayCommand(() =>
                {
                    ResultType = CalculatorCircularDesignResultType.CrackOpening;
                });
            }
        }

        public bool IsResultShear => ResultType == CalculatorCircularDesignResultType.Shear;
        public bool IsResultBending => ResultType == CalculatorCircularDesignResultType.Bending;
        public bool IsResultCrackOpening => ResultType == CalculatorCircularDesignResultType.CrackOpening;
        /// <summary>
        /// Crack-opening results are available only in the permanent SLS situation. Refresh uses
        /// this to move away from a crack-opening tab that is no longer valid.
        /// </summary>
        public bool ShowCrackOpeningResults => DesignParameters.SlsSituation == EnumSlsSituation.Permanent;

        public override bool ShowSls => true;

        public override bool ShowUls => true;

        private CalculatorCircularDesignBendingResultType _bendingResultType;
        public CalculatorCircularDesignBendingResultType BendingResultType
        {
            get => _bendingResultType;
            set
            {
                _bendingResultType = value;
                Refresh();
            }
        }

        private ICommand _changeToBendingInteractionDiagramCommand;
        public ICommand ChangeToBendingInteractionDiagramCommand
        {
            get
            {
                return _changeToBendingInteractionDiagramCommand ??= new RelayCommand(() =>
                {
                    BendingResultType = CalculatorCircularDesignBendingResultType.InteractionDiagram;
                });
            }
        }

        private ICommand _changeToBendingSlsStressCommand;
        public ICommand ChangeToBendingSlsStressCommand
        {
            get
            {
                return _changeToBendingSlsStressCommand ??= new RelayCommand(() =>
                {
                    BendingResultType = CalculatorCircularDesignBendingResultType.SlsStress;
                });
            }
        }

        public bool IsResultBendingInteractionDiagram => BendingResultType == CalculatorCircularDesignBendingResultType.InteractionDiagram;
        public bool IsResultBendingSlsStress => BendingResultType == CalculatorCircularDesignBendingResultType.SlsStress;


        /// <summary>
        /// An index of -1 (a null row or a row not in Loads) makes this a no-op. The copy is
        /// inserted right after the original in both lists, so duplicating the row at index 1 puts
        /// the copy at index 2 with number 3. Update then rebuilds all rows with sequential numbers
        /// and reselects the copy by matching its LoadsSection.
        /// </summary>
        protected void DuplicateLine(ICircularLoadViewModel? line)
        {
            var index = Loads.IndexOf(line);
            if (index == -1) return;
            var loadsSection = line.LoadsSection.Copy();
            var viewModel = new CircularLoadViewModel(index + 2, _context, loadsSection, ValidatableLineDesign.Model)
           {
               UndoRootValue = UndoRootValue
           };
            viewModel.ConnectMessaging();
            Loads.Insert(index + 1, viewModel);
            DesignParameters.InsertLoad(index + 1, loadsSection);

            SelectedLoad = viewModel;

            OnPropertyChanged(nameof(Loads));
            OnPropertyChanged(nameof(SelectedLoad));
            Update();
            Notify();
        }

        /// <summary>
        /// The row is removed at the same index from Loads and from DesignParameters.Loads so that
        /// the two lists stay aligned.
        /// </summary>
        protected void RemoveLine(ICircularLoadViewModel? line)
        {
            var index = Loads.IndexOf(line);
            if (index == -1) return;
            line?.Dispose();
            Loads.Remove(line);
            DesignParameters.Loads.RemoveAt(index);
            // The remaining rows are renumbered from 1. If the removed row was selected, the row
            // now at its index is selected, or the last row if it was the last one: removing index
            // 2 of three rows selects Loads[1]. Removing the only row leaves no selection.
            RenumberLoads();
            if (_selectedLoad == line)
                SelectedLoad = Loads.Count > 0 ? Loads[Math.Min(index, Loads.Count - 1)] : null;
            Notify();
        }

        /// <summary>
        /// The number is written into each model and then refreshed so that the displayed Number
        /// follows it.
        /// </summary>
        private void RenumberLoads()
        {
            for (var i = 0; i < Loads.Count; i++)
            {
                Loads[i].LoadsSection.Number = i + 1;
                Loads[i].Refresh();
            }
        }

        /// <summary>
        /// Appends an empty load section to both lists with the next number. Setting SelectedLoad
        /// refreshes the line, and Update then rebuilds the rows from the model.
        /// </summary>
        protected void AddLine()
        {
            var loadDesignParameters = new CircularLoadsSection();

            var viewModel = new CircularLoadViewModel(Loads.Count + 1, _context, loadDesignParameters, ValidatableLineDesign.Model)
            {
                UndoRootValue = UndoRootValue
            };
            
            viewModel.ConnectMessaging();
            Loads.Add(viewModel);
            DesignParameters.Loads.Add(loadDesignParameters);
            SelectedLoad = viewModel;
            Update();
        }

        public void Notify()
        {
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedCalculatorMessage());
        }

        /// <summary>
        /// Both axes use the section diameter in centimetres times 1.15, so a 100 cm diameter gives
        /// a 115 by 115 frame, with a 0.05 margin.
        /// </summary>
        private void SetScale()
        {
            const double margin = 0.05;
            _modelScale = new ScalingParameters
            {
                XScale = _context.ReinforcedConcreteCalculator.CalculationParameters.CircularSectionGeometry.Diameter
                    .Centimeters * 1.15,
                YScale = _context.ReinforcedConcreteCalculator.CalculationParameters.CircularSectionGeometry.Diameter
                    .Centimeters * 1.15,
                ScalingMargin = margin
            };
        }

        /// <summary>
        /// The previous selection is kept so that it can be matched again after the row view models
        /// are recreated.
        /// </summary>
        public override void Update()
        {
            base.Update();

            var selected = _selectedLoad;

            Loads.Clear();
            foreach (var load in DesignParameters.Loads)
            {
                var viewModel = new CircularLoadViewModel(Loads.Count + 1, _context, load, DesignParameters)
                {
                    UndoRootValue = UndoRootValue
                };
                viewModel.ConnectMessaging();
                Loads.Add(viewModel);
            }

            // With no previous selection the first row is chosen. Otherwise the new row wrapping
            // the same LoadsSection instance is chosen. If none matches, the field keeps its old
            // value. The field is written directly, so no Refresh follows.
            if (selected == null && Loads.Count > 0)
            {
                _selectedLoad = Loads[0];
                return;
            }

            foreach (var load in Loads)
                if (load.LoadsSection == selected.LoadsSection)
                {
                    _selectedLoad = load;
                }
        }

        /// <summary>
        /// A new validator is bound to the current DesignParameters on every Refresh, and the
        /// drawing service is recreated with a new scale.
        /// </summary>
        public override void Refresh()
        {
            ValidatableLineDesign.SetModel(DesignParameters, new ValidatableCircularDesignParameters(DesignParameters,
                _context.ReinforcedConcreteCalculator, _context.ProjectInfos, true));
            SetScale();
            LongitudinalBarsDrawingService =
                new Providers.DrawingService.CircularSection.CurrentCalculatorCircularLongitudinalBarDrawingService();
            LongitudinalBarsDrawingService.SetModel(DesignParameters,
                _context.ReinforcedConcreteCalculator, _modelScale, ProjectInfos);

            // Written to the field rather than to ResultType, because the setter would call
            // Refresh again from inside Refresh.
            if (!ShowCrackOpeningResults && IsResultCrackOpening)
                _resultType = CalculatorCircularDesignResultType.Bending;

            OnPropertyChanged(nameof(LongitudinalBarsDrawingService));

            OnPropertyChanged(nameof(UnitSystem));
            OnPropertyChanged(nameof(Name));
            OnPropertyChanged(nameof(SigmaLimSls));
            OnPropertyChanged(nameof(MinimalDistanceWithWall));
            OnPropertyChanged(nameof(IsResultShear));
            OnPropertyChanged(nameof(IsResultBending));
            OnPropertyChanged(nameof(IsResultCrackOpening));
            OnPropertyChanged(nameof(ShowCrackOpeningResults));
            OnPropertyChanged(nameof(IsResultBendingInteractionDiagram));
            OnPropertyChanged(nameof(IsResultBendingSlsStress));
            OnPropertyChanged(nameof(Loads));
            OnPropertyChanged(nameof(SelectedLoad));
            OnPropertyChanged(nameof(ShowResults));
            OnPropertyChanged(nameof(IsEvaluationLicence));
            
            
            // Child view models are refreshed after this line's notifications have been raised.
            TransversalZone?.Refresh();
            LongitudinalBar?.Refresh();

            foreach (var load in Loads) load.Refresh();
        }

        protected override void ManagedDispose()
        {
            // Also disposes each load row, the observable design wrapper when it is disposable,
            // and the two child editors.
            base.ManagedDispose();
            foreach (var load in Loads) load.Dispose();
            if (ValidatableLineDesign is IDisposable d)
                d.Dispose();
            TransversalZone.Dispose();
            LongitudinalBar.Dispose();
        }
    }
}
