/*
 * Edits one circular cage element (its top and bottom levels, longitudinal bars and transversal
 * zones) and reports its height, mass and validation state to the view. Changes made through the
 * commands go to the element model first; then the child view-model collections are rebuilt from
 * the model, and a data-changed message tells other listeners. Selection is stored on the model,
 * not on the view models, so it survives each rebuild. Refresh re-validates the element in the
 * background and rebuilds the drawing service for the longitudinal bars.
 */
using Common;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Providers.DrawingService.CircularSection;
using Providers.Validation.ModelValidation.CircularCage;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Shared;
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.Localisation;
using SydeNo.ViewModels;
using ViewModels.ObservableModels.CircularCage;
using ViewModels.Shared;
using ViewModels.ViewModel.Cage;
using ViewModels.ViewModel.CircularSteelSections;

namespace ViewModels.ViewModel.CircularCage
{
    public class CircularCageElementEditorViewModel : UndoableDataVm<IScageFile>, ICircularCageElementEditorViewModel
    {
        private IScalingParameters _scale;
        private ICommand? _addLongitudinalBarCommand;
        private ICommand? _cloneLongitudinalBar;
        private ICommand? _removeLongitudinalBar;
        private ICommand? _addTransversalZoneCommand;
        private ICommand? _removeTransversalZone;
        public ICommand? _cloneTransversalZone;
        private readonly ObservableCircularCageElement _cageElement;
        /// <summary>
        /// Supplied by the owner to tell whether this editor is the selected one; when null,
        /// IsSelected is false.
        /// </summary>
        private readonly Func<ICircularCageElementEditorViewModel, bool>? _isSelected;

        public CircularCageElementEditorViewModel(ICircularCageElement element, IScageFile context, Func<ICircularCageElementEditorViewModel, bool>? isSelected) : base(context)
        {
            Element = element;
            _isSelected = isSelected;
            // RefreshValues is the change callback, and the minimal wall distance is passed as a
            // lambda so it is read from the parent cage each time validation runs. The two
            // collections are built after this, and every validity getter enumerates them.
            _cageElement = new(element, RefreshValues, new ValidatableCircularCageElement(element, ProjectInfos, Project.CalculationParameters, () => Element.ParentCircularCage.CageProperties.MinimalDistanceWithWall));
            RefreshLongitudinalBars();
            RefreshTransversalZones();
        }

        public IDrawingService<ScageBusinessLibrary.CircularCage.ICircularCage, IScageProject?>? LongitudinalBarsDrawingService { get; private set; }
        public string? LengthUnit => Providers.DataFormater.MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";
        public SydeNo.ObservableObjects.IObservableProperty<UnitsNet.Length>? Ztop => _cageElement.Ztop;
        public SydeNo.ObservableObjects.IObservableProperty<UnitsNet.Length>? Zbottom => _cageElement.Zbottom;

        /// <summary>
        /// Spans the element's own levels and both ends of every longitudinal bar, whichever end is
        /// higher. Example: element Ztop 2 m and Zbottom 0 m, with one bar running from 3 m down to
        /// -1 m, gives 3 - (-1) = 4 m. With no bars, it is Ztop minus Zbottom.
        /// </summary>
        public UnitsNet.Length Height
        {
            get
            {
                double ztop = Ztop.Value.Meters;
                double zbottom = Zbottom.Value.Meters;

                foreach (var item in _cageElement.Model.GetLongitudinalBarItems())
                {
                    ztop = Math.Max(ztop, item.Ztop.Meters);
                    ztop = Math.Max(ztop, item.Zbottom.Meters);

                    zbottom = Math.Min(zbottom, item.Ztop.Meters);
                    zbottom = Math.Min(zbottom, item.Zbottom.Meters);
                }

                return UnitsNet.Length.FromMeters(ztop - zbottom);
            }
        }

        public UnitsNet.Mass TotalMass => _cageElement.Model.GetMass();

        #region commands

        /// <summary>
        /// Each command is created once, on first access, through ??=.
        /// </summary>
        public ICommand? AddLongitudinalBarCommand => _addLongitudinalBarCommand ??= new RelayCommand(() =>
        {
            var calculationParameters = ServiceLocator.Current.GetInstance<IOptionFile>();
            var barTypeProvider = ServiceLocator.Current.GetInstance<IBarTypeProvider>();
            // A new bar starts from the bar type named "HA16". Whether its dimensions are filled
            // in automatically comes from the option file.
            Element.AddLongitudinalBar(
                new CircularLongitudinalBar(
                    Element,
                    new CircularLongitudinalBarWizard(barTypeProvider.GetBarTypeByName("HA16")))
            , calculationParameters.FillAutomaticallyLongitudinalBarDimensions);
            RefreshLongitudinalBars();

            // Selects the bar just added, which is the last model item. The count check skips
            // selection when the list is empty.
            int index = Element.GetLongitudinalBarItems().Count;
            if (index > 0) Element.CurrentLongitudinalBarSelected = Element.GetLongitudinalBarItems()[index - 1];
            RefreshValues();
        });

        public ICommand? CloneLongitudinalBar => _cloneLongitudinalBar ??= new RelayCommand<CircularLongitudinalBarViewModel>(x =>
        {
            var barTypeProvider = ServiceLocator.Current.GetInstance<IBarTypeProvider>();
            // The clone takes the source bar's data onto a fresh bar built by the factory lambda.
            // Automatic dimension filling is off here, so the copied dimensions are kept.
            Element.AddLongitudinalBar(
                CloneService.Clone(x.LongitudinalBar, () => new CircularLongitudinalBar(
                    Element,
                    new CircularLongitudinalBarWizard(barTypeProvider.GetBarTypeByName("HA16")))),
                false);
            RefreshLongitudinalBars();
            RefreshValues();
        });

        public ICommand? RemoveLongitudinalBar => _removeLongitudinalBar ??= new RelayCommand<CircularLongitudinalBarViewModel>(x =>
        {
            // The child view model is disposed before its bar leaves the model, and then the list
            // is rebuilt without it.
            x.Dispose();
            Element.RemoveLongitudinalBar(x.LongitudinalBar);
            RefreshLongitudinalBars();
            RefreshValues();
        });

        public ICommand? AddTransversalZoneCommand => _addTransversalZoneCommand ??= new RelayCommand(() =>
        {
            var barTypeProvider = ServiceLocator.Current.GetInstance<IBarTypeProvider>();
            var ringFolding = ServiceLocator.Current.GetInstance<IRingFoldingProvider>();
            // A new zone gets a ring on the parent cage, with the first available folding and the
            // bar type named "HA16".
            Element.AddTransversalZone(
                new CircularTransversalZone(
                    Element,
                    new Ring(
                        _cageElement.Model.ParentCircularCage,
                        ringFolding.GetFirstFolding(),
                        barTypeProvider.GetBarTypeByName("HA16"))));

            RefreshTransversalZones();
            int index = Element.GetTransversalZoneItems().Count;
            // TransversalZones was just rebuilt in model order, so the last view model is the new
            // zone. Going through the setter also sends the refresh message.
            if (index > 0) CurrentTransversalZone = TransversalZones[index - 1];
            RefreshValues();

        });

        public ICommand? RemoveTransversalZone => _removeTransversalZone ??= new RelayCommand<ICircularTransversalZoneViewModel>(x =>
        {
            x.Dispose();
            Element.RemoveTransversalZone(x.TransversalZone);
            RefreshTransversalZones();
            RefreshValues();
        });

        public ICommand? CloneTransversalZone => _cloneTransversalZone ??= new RelayCommand<ICircularTransversalZoneViewModel>((ICircularTransversalZoneViewModel x) =>
        {
            var barTypeProvider = ServiceLocator.Current.GetInstance<IBarTypeProvider>();
            var ringFolding = ServiceLocator.Current.GetInstance<IRingFoldingProvider>();
            // As with bars, the clone copies onto a zone made by the factory, which has the same
            // default ring as a newly added one.
            Element.AddTransversalZone(CloneService.Clone(x.TransversalZone,
                                                          () => new CircularTransversalZone(Element,
                                                                                    new Ring(_cageElement.Model.ParentCircularCage,
                                                                                             ringFolding.GetFirstFolding(),
                                                                                             barTypeProvider.GetBarTypeByName("HA16")))));
            RefreshTransversalZones();
            RefreshValues();

        });

        #endregion commands

        /// <summary>
        /// Read on every access, so it follows changes of the current case. It can be null.
        /// </summary>
        private IScageProject? Project => _context.ProjectCaseManager.CurrentCase.ScageProject;
        public SydeNo.ModelUtils.EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;

        private IProjectInfos ProjectInfos => _context.ProjectInfos;

        public int Number => Element.Number;
        public bool IsSelected => _isSelected?.Invoke(this) ?? false;
        public ICircularCageElement Element { get; }
        public RangeObservableCollection<ICircularLongitudinalBarViewModel>? LongitudinalBars { get; set; }
        public string? LongitudinalBarsCount => $"{Element.GetLongitudinalBarItems().Count} {LocalizationProvider.Get("Bars")}";

        /// <summary>
        /// Looks up the view model whose bar matches the selection stored on the element. A rebuilt
        /// collection still resolves to the right item, and the result is null when nothing
        /// matches.
        /// </summary>
        public ICircularLongitudinalBarViewModel? CurrentLongitudinalBar
        {
            get => LongitudinalBars?.FindFirst(x => x.LongitudinalBar == Element.CurrentLongitudinalBarSelected);
            set
            {
                Element.CurrentLongitudinalBarSelected = value?.LongitudinalBar;
                // The setter updates the model and broadcasts a refresh message. It does not raise
                // its own property change.
                CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>().Send(new ViewModels.Messages.RefreshMessage());
            }
        }

        public RangeObservableCollection<ICircularTransversalZoneViewModel>? TransversalZones { get; set; }
        public string TransversalZonesCount => $"{Element.GetTransversalZoneItems().Count} {LocalizationProvider.Get("Zones")}";
        public ICircularTransversalZoneViewModel? CurrentTransversalZone
        {
            get => TransversalZones?.FindFirst(x => x.TransversalZone == Element.CurrentTransversalZoneSelected);
            set
            {
                Element.CurrentTransversalZoneSelected = value?.TransversalZone;
                CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>().Send(new ViewModels.Messages.RefreshMessage());
            }
        }

        /// <summary>
        /// Shows the localized "Ok" when valid, otherwise all of the element's errors in one
        /// string.
        /// </summary>
        public string Errors => IsValid ? LocalizationProvider.Get("Ok") : _cageElement!.AllErrorsInOne;
        public Brush ErrorColor => IsValid ? Brushes.Green : Brushes.OrangeRed;
        /// <summary>
        /// Uses non-short-circuit &amp;, so both aggregate getters always run and every child gets
        /// refreshed, even when the element itself is invalid.
        /// </summary>
        public bool IsValid => _cageElement.IsValid & AreTransversalZonesValid & AreLongitudinalBarsValid;
        public Brush TransversalZonesErrorColor => AreTransversalZonesValid ? Brushes.Green : Brushes.OrangeRed;
        public string TransversalZonesErrors => AreTransversalZonesValid ? LocalizationProvider.Get("Ok") : LocalizationProvider.Get("TransversalZonesHaveWrongData");
        public bool AreTransversalZonesValid
        {
            get
            {
                // An empty collection counts as valid. Every item is refreshed even after one has
                // failed; only the IsValid read is skipped once result is false.
                bool result = true;
                foreach (var item in TransversalZones!)
                {
                    item.Refresh();
                    result = result && item.IsValid;
                }
                return result;
            }
        }
        public Brush LongitudinalBarsErrorColor => AreLongitudinalBarsValid ? Brushes.Green : Brushes.OrangeRed;
        public string LongitudinalBarsErrors => AreLongitudinalBarsValid ? LocalizationProvider.Get("Ok") : LocalizationProvider.Get("LongitudinalBarsHaveWrongData");

        public bool AreLongitudinalBarsValid
        {
            get
            {
                // Same rule as for the zones: true when empty, and each bar is refreshed before
                // its validity is read.
                bool result = true;
                foreach (var item in LongitudinalBars!)
                {
                    item.Refresh();
                    result = result && item.IsValid;
                }
                return result;
            }
        }

        /// <summary>
        /// Tells other parts of the application, through the messenger, that the module data
        /// changed. Each command calls this last.
        /// </summary>
        private void RefreshValues()
        {
            CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>().Send(new Messages.DataChangedMessage(Messages.DataChangedType.Module1));
        }

        /// <summary>
        /// Called from outside when the selection changes, so the view re-reads IsSelected.
        /// </summary>
        public void RefreshSelection() => OnPropertyChanged(nameof(IsSelected));

        private void RefreshLongitudinalBars()
        {
            // Replaces the whole collection with new view models instead of changing it in place.
            // Each child's selection predicate compares it against CurrentLongitudinalBar.
            LongitudinalBars = new();
            LongitudinalBars.AddRange(Element.GetLongitudinalBarItems().Select(x => new SteelSectionsCircularLongitudinalBarViewModel(x, _context, y => CurrentLongitudinalBar == y)));
            OnPropertyChanged(nameof(LongitudinalBars));
            OnPropertyChanged(nameof(LongitudinalBarsCount));
        }

        private void RefreshTransversalZones()
        {
            // Rebuilt in the same order as the model's zone list, which AddTransversalZoneCommand
            // relies on.
            TransversalZones = new();
            TransversalZones.AddRange(Element.GetTransversalZoneItems().Select(x => new SteelSectionsCircularTransversalZoneViewModel(x, _context)));
            OnPropertyChanged(nameof(TransversalZones));
            OnPropertyChanged(nameof(TransversalZonesCount));
        }

        /// <summary>
        /// Both axes get the section diameter in centimetres times 1.15, with a 0.05 margin.
        /// Example: a 1.2 m diameter gives 120 × 1.15 = 138 for both. Project must not be null.
        /// </summary>
        private void SetScale()
        {
            const double margin = 0.05;
            _scale = new ScalingParameters() { XScale = Project!.CalculationParameters.CircularSectionGeometry.Diameter.Centimeters * 1.15, YScale = Project.CalculationParameters.CircularSectionGeometry.Diameter.Centimeters * 1.15, ScalingMargin = margin };
        }
        public override void Refresh()
        {
            // Validation runs on a background task against a new validatable model, built from the
            // current element and parameters. Errors, ErrorColor and IsValid are raised in the
            // continuation, which runs whether or not the task failed.
            base.Refresh();
            System.Threading.Tasks.Task.Run(() =>
            {
                _cageElement.SetModel(Element, new ValidatableCircularCageElement(Element, ProjectInfos, Project!.CalculationParameters, () => Element.ParentCircularCage.CageProperties.MinimalDistanceWithWall));
                _cageElement.Validate(false);
            }).ContinueWith((t) =>
            {
                OnPropertyChanged(nameof(Errors));
                OnPropertyChanged(nameof(ErrorColor));
                OnPropertyChanged(nameof(IsValid));
            });

            // SetScale must come before SetModel, because the drawing service receives _scale. A
            // new service is built on each refresh and draws the whole circular cage of the
            // project.
            SetScale();
            LongitudinalBarsDrawingService = new CurrentCircularLongitudinalBarDrawingService();
            LongitudinalBarsDrawingService.SetModel(Project!.CircularCage, Project, _scale, ProjectInfos);
            OnPropertyChanged(nameof(LongitudinalBarsDrawingService));
            OnPropertyChanged(nameof(CurrentLongitudinalBar));
            OnPropertyChanged(nameof(Number));
            OnPropertyChanged(nameof(Ztop));
            OnPropertyChanged(nameof(Zbottom));
            OnPropertyChanged(nameof(Height));
            OnPropertyChanged(nameof(TotalMass));
            OnPropertyChanged(nameof(LongitudinalBarsCount));
            OnPropertyChanged(nameof(LongitudinalBarsErrors));
            OnPropertyChanged(nameof(LongitudinalBarsErrorColor));
            OnPropertyChanged(nameof(AreLongitudinalBarsValid));
            OnPropertyChanged(nameof(TransversalZonesErrors));
            OnPropertyChanged(nameof(TransversalZonesErrorColor));
            OnPropertyChanged(nameof(AreTransversalZonesValid));
            // Refreshes each child so their own displayed values match the model after the
            // refresh.
            foreach (var item in LongitudinalBars!) item.Refresh();
            foreach (var item in TransversalZones!) item.Refresh();
        }

        protected override void ManagedDispose()
        {
            base.ManagedDispose();
            // Disposes every child view model in the current collections.
            foreach (var item in LongitudinalBars!) item.Dispose();
            foreach (var item in TransversalZones!) item.Dispose();
        }
    }
}
