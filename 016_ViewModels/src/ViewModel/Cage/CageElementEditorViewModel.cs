/*
 * Wraps one rectangular cage element for an editor card. It keeps child view models for the
 * element's longitudinal bars and transversal zones, and exposes commands that change the model
 * and then rebuild those child lists. Selection of section, bar, zone and personalized level lives
 * on the element model; setters write to it and broadcast a RefreshMessage, and RefreshDrawing
 * later reads that state back to choose a drawing service. RefreshResults and
 * RefreshValidityIndicators run validation on a background task and then raise change
 * notifications for the error display.
 */
using Common;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Providers.DataFormater;
using Providers.Validation.ModelValidation.Cage;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.ObservableModels.Cage;
using ViewModels.Shared;
using ViewModels.ViewModel.Cards;

namespace ViewModels.ViewModel.Cage
{
    /// <summary>
    /// Provides a view model that wraps a rectangular cage element for use in cage element editing scenarios, exposing
    /// validation, longitudinal bar and transversal zone management, and personalized level support for display and
    /// manipulation in the UI.
    /// </summary>
    public class CageElementEditorViewModel : CardViewModel, ICageElementEditorViewModel
    {
        /// <summary>
        /// Observable wrapper around Element, built in the constructor with RefreshValues as its
        /// change callback. It supplies Ztop, Zbottom, the model, validation state and error text.
        /// RefreshResults gives it a fresh validatable model before each validation.
        /// </summary>
        private readonly IObservableRectangularCageElement _cageElement;

        /// <summary>
        /// List of possible sections.
        /// </summary>
        public ObservableCollection<EnumSectionZone> SectionList { get; } =
        [
            EnumSectionZone.CurrentElement,
            EnumSectionZone.CurrentLongitudinalBar,
            EnumSectionZone.CurrentTransversalZone,
            EnumSectionZone.PersonnalizedLevel
        ];

        /// <summary>
        /// Gets the collection of personalized level identifiers available for selection.
        /// </summary>
        public ObservableCollection<string> PersonnalizedLevels { get; } = new ObservableCollection<string>();

        /// <summary>
        /// Gets the view models of the longitudinal bars of the element.
        /// </summary>
        public RangeObservableCollection<ILongitudinalBarViewModel> LongitudinalBars { get; } = new RangeObservableCollection<ILongitudinalBarViewModel>();

        /// <summary>
        /// Gets the view models of the transversal zones of the element.
        /// </summary>
        public RangeObservableCollection<ITransversalZoneViewModel> TransversalZones { get; } = new RangeObservableCollection<ITransversalZoneViewModel>();

        /// <summary>
        /// Index into PersonnalizedLevels (the sorted display strings), not into the cage's own
        /// level list. It starts at 0, so once levels exist the first one, which is the highest,
        /// counts as selected.
        /// </summary>
        private int _selectedPersonnalizedLevelIndex;

        /// <summary>
        /// Element must be assigned first because the wrapper, the three refresh calls and every
        /// command read it. isSelected is the callback behind IsSelected, and scale is kept for
        /// drawing until RefreshDrawing replaces it.
        /// </summary>
        public CageElementEditorViewModel(IRectangularCageElement element, IScageFile scageFile, Func<ICageElementEditorViewModel, bool> isSelected, IScalingParameters scale) : base(scageFile)
        {
            Element = element;

            // ProjectInfos and Project resolve through the base class context, so the base
            // constructor must have set that context by this point.
            _cageElement = new ObservableRectangularCageElement(element, RefreshValues, new ValidatableRectangularCageElement(element, ProjectInfos, Project));
            _isSelected = isSelected;
            _scale = scale;
            RefreshLongitudinalBars();
            RefreshTransversalZones();
            RefreshPersonnalizedLevels();

            // Adds a bar that uses a default bar type looked up by name. The automatic-dimension
            // option decides whether the element fills the new bar's dimensions. The list is then
            // rebuilt and a DataChangedMessage is sent.
            AddLongitudinalBarCommand = new RelayCommand(() =>
            {
                IOptionFile options = ServiceLocator.Current.GetInstance<IOptionFile>();
                var barTypeProvider = ServiceLocator.Current.GetInstance<IBarTypeProvider>();
                var longitudinalBar = new RectangularLongitudinalBar(Element, barTypeProvider.GetBarTypeByName("HA16"));
                Element.AddLongitudinalBar(longitudinalBar, options.FillAutomaticallyLongitudinalBarDimensions);

                RefreshLongitudinalBars();
                RefreshValues();
            });

            // Removes the model bar behind the given view model. The rebuild that follows disposes
            // every old bar view model, including this one, so callers must not keep references to
            // it.
            RemoveLongitudinalBar = new RelayCommand<ILongitudinalBarViewModel>(n =>
            {
                Element.RemoveLongitudinalBar(n.LongitudinalBar);



                RefreshLongitudinalBars();
                RefreshValues();
            });
            CloneLongitudinalBar = new RelayCommand<ILongitudinalBarViewModel>(n =>
            {
                // The factory supplies a fresh bar on this element for CloneService to copy into.
                // The bar is added with false for the flag that the add command takes from the
                // automatic-dimension option, so that option is never applied to clones.
                var clone = CloneService.Clone(n.LongitudinalBar, () => new RectangularLongitudinalBar(Element, ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName("HA16")));
                Element.AddLongitudinalBar(clone, false);
                RefreshLongitudinalBars();
                RefreshValues();
            });


            // Unlike the clone command, adding a zone also selects it. It takes the last view
            // model of the rebuilt list, and setting CurrentTransversalZone switches the displayed
            // section to the transversal zone and sends a RefreshMessage.
            AddTransversalZoneCommand = new RelayCommand(() =>
            {
                IRectangularTransversalZone myTransversalZone = new RectangularTransversalZone(Element);
                Element.AddTransversalZone(myTransversalZone);
                RefreshTransversalZones();
                CurrentTransversalZone = TransversalZones[TransversalZones.Count - 1];
                RefreshValues();
            });

            RemoveTransversalZone = new RelayCommand<ITransversalZoneViewModel>(n =>
            {
                Element.RemoveTransversalZone(n.TransversalZone);
                RefreshTransversalZones();
                RefreshValues();
            });
            CloneTransversalZone = new RelayCommand<ITransversalZoneViewModel>(n =>
            {
                // The clone is added without being selected, so the current zone and section stay
                // unchanged.
                Element.AddTransversalZone(CloneService.Clone(n.TransversalZone, () => new RectangularTransversalZone(Element)));
                RefreshTransversalZones();
                RefreshValues();
            });

            RemoveLevel = new RelayCommand(() =>
            {
                // Null means no level is selected (see SelectedPersonnalizedLevelLength), so there
                // is nothing to remove.
                if (SelectedPersonnalizedLevelLength == null)
                    return;
                // Removes the length matched through its display string from the parent cage. The
                // display list is then rebuilt from the cage.
                Element.ParentCage.PersonnalizedLevels.Remove(SelectedPersonnalizedLevelLength.Value);
                RefreshPersonnalizedLevels();
                // The list is sorted highest first, so index 0 reselects the top remaining level.
                // When none remain, the -1 is ignored by the setter.
                SelectedPersonnalizedLevelIndex = PersonnalizedLevels.Any() ? 0 : -1;
                ServiceLocator.Current.GetInstance<IMessenger>().Send<RefreshMessage>(new RefreshMessage());
            });
        }


        /// <summary>
        /// Backing field for DrawingService. RefreshDrawing replaces it according to the displayed
        /// section.
        /// </summary>
        private IDrawingService _drawingService;

        public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;

        private IProjectInfos ProjectInfos => _context.ProjectInfos;

        /// <summary>
        /// Resolved again on every read from the current case, so validation and drawing always use
        /// whichever case is current at that moment.
        /// </summary>
        private IScageProject Project => _context.ProjectCaseManager.CurrentCase.ScageProject;

        /// <summary>
        /// The getter maps the element's selected zone model back to its view model. It returns
        /// null when nothing is selected or the rebuilt list holds no match. The setter raises no
        /// PropertyChanged itself; RefreshDrawing and Refresh raise it.
        /// </summary>
        public ITransversalZoneViewModel CurrentTransversalZone
        {
            get
            {
                return TransversalZones?.FindFirst(x => x.TransversalZone == Element.CurrentTransversalZoneSelected);
            }
            set
            {
                Element.CurrentTransversalZoneSelected = value?.TransversalZone;
                Element.SelectedSectionZoneDisplayed = EnumSectionZone.CurrentTransversalZone;
                ServiceLocator.Current.GetInstance<IMessenger>().Send<RefreshMessage>(new RefreshMessage());
            }
        }

        /// <summary>
        /// Same pattern as CurrentTransversalZone, for bars. Setting it also forces the displayed
        /// section to the longitudinal bar view.
        /// </summary>
        public ILongitudinalBarViewModel CurrentLongitudinalBar
        {
            get
            {
                return LongitudinalBars?.FindFirst(x => x.LongitudinalBar == Element.CurrentLongitudinalBarSelected);
            }
            set
            {
                Element.CurrentLongitudinalBarSelected = value?.LongitudinalBar;
                Element.SelectedSectionZoneDisplayed = EnumSectionZone.CurrentLongitudinalBar;
                ServiceLocator.Current.GetInstance<IMessenger>().Send<RefreshMessage>(new RefreshMessage());
            }
        }

        /// <summary>
        /// The displayed section is stored on the element model. Setting it only sends a
        /// RefreshMessage, and RefreshDrawing then acts on the new value.
        /// </summary>
        public EnumSectionZone CurrentSection
        {
            get
            {
                return Element.SelectedSectionZoneDisplayed;
            }
            set
            {
                Element.SelectedSectionZoneDisplayed = value;
                ServiceLocator.Current.GetInstance<IMessenger>().Send<RefreshMessage>(new RefreshMessage());
            }
        }

        private Length? SelectedPersonnalizedLevelLength
        {
            get
            {
                // An index of -1, or one past the list (the setter keeps the old index once the
                // last level is removed), means no level is selected: null, which RemoveLevel and
                // RefreshDrawing test for (0 m is a level).
                if (SelectedPersonnalizedLevelIndex == -1 || SelectedPersonnalizedLevelIndex >= PersonnalizedLevels.Count)
                {
                    return null;

                }
                // Maps the selected display string back to a length by formatting each cage level
                // and comparing the text. Example: cage levels 1 m, 3 m and 2 m are shown as 3, 2,
                // 1, so index 1 finds the level whose string equals that of 2 m.
                return Element.ParentCage.PersonnalizedLevels.Find(n =>
                    FormatLength(n) == PersonnalizedLevels[SelectedPersonnalizedLevelIndex]);
            }
        }

        /// <summary>
        /// The setter ignores -1 and unchanged values. Otherwise it notifies and sends a
        /// RefreshMessage, so a redraw can follow.
        /// </summary>
        public int SelectedPersonnalizedLevelIndex
        {
            get => _selectedPersonnalizedLevelIndex;
            set
            {
                if (value == -1 || _selectedPersonnalizedLevelIndex == value)
                    return;
                _selectedPersonnalizedLevelIndex = value;
                OnPropertyChanged(nameof(SelectedPersonnalizedLevelIndex));
                ServiceLocator.Current.GetInstance<IMessenger>().Send<RefreshMessage>(new RefreshMessage());
            }
        }

        /// <summary>
        /// ShowPersonnalizedLevel and ShowEmptyPersonnalizedLevelMessage never hold at the same
        /// time. Both are false outside the personalized level section.
        /// </summary>
        public bool ShowPersonnalizedLevel => CurrentSection == EnumSectionZone.PersonnalizedLevel
                                              && PersonnalizedLevels.Count > 0;

        public bool ShowEmptyPersonnalizedLevelMessage => CurrentSection == EnumSectionZone.PersonnalizedLevel
                                                          && PersonnalizedLevels.Count == 0;

        /// <summary>
        /// Picks and configures the drawing for CurrentSection. When the section has nothing
        /// selected, it falls back to drawing the whole element. It also clears selections that do
        /// not belong to the section, so the Current getters return null for them.
        /// </summary>
        public void RefreshDrawing(IScalingParameters scale)
        {
            _scale = scale;

            switch (CurrentSection)
            {
                // Clearing both selections means that switching back to the bar or zone section
                // shows the whole element until something is picked again.
                case EnumSectionZone.CurrentElement:
                    SetDrawingCurrentElement();
                    Element.CurrentLongitudinalBarSelected = null;
                    Element.CurrentTransversalZoneSelected = null;
                    break;

                case EnumSectionZone.CurrentLongitudinalBar:
                    if (Element.CurrentLongitudinalBarSelected == null)
                        SetDrawingCurrentElement();
                    else
                    {
                        // Drawing services are resolved by key, using the section enum's name.
                        // Registrations must therefore use the same names as keys.
                        var drawingLongitudinalBar = ServiceLocator.Current.GetInstance<IDrawingService<IRectangularLongitudinalBar, IScageProject>>(CurrentSection.ToString());
                        drawingLongitudinalBar.SetModel(Element.CurrentLongitudinalBarSelected, Project, _scale, ProjectInfos);
                        DrawingService = drawingLongitudinalBar;
                    }
                    Element.CurrentTransversalZoneSelected = null;
                    break;

                case EnumSectionZone.CurrentTransversalZone:
                    if (Element.CurrentTransversalZoneSelected == null)
                        SetDrawingCurrentElement();
                    else
                    {
                        var drawingTransversalZone = ServiceLocator.Current.GetInstance<IDrawingService<IRectangularTransversalZone, IScageProject>>(CurrentSection.ToString());
                        drawingTransversalZone.SetModel(Element.CurrentTransversalZoneSelected, Project, _scale, ProjectInfos);
                        DrawingService = drawingTransversalZone;
                    }
                    Element.CurrentLongitudinalBarSelected = null;
                    break;

                case EnumSectionZone.PersonnalizedLevel:
                    if (SelectedPersonnalizedLevelLength == null)
                        SetDrawingCurrentElement();
                    else
                    {
                        var drawingPersonnalizedLevel = ServiceLocator.Current.GetInstance<IDrawingService<Tuple<IRectangularCage, Length>, IScageProject>>(CurrentSection.ToString());
                        // A level is drawn for the whole parent cage at that height, not for this
                        // element alone.
                        drawingPersonnalizedLevel.SetModel(new Tuple<IRectangularCage, Length>(Element.ParentRectangularCage, SelectedPersonnalizedLevelLength.Value), Project, _scale, ProjectInfos);
                        DrawingService = drawingPersonnalizedLevel;
                    }
                    Element.CurrentLongitudinalBarSelected = null;
                    Element.CurrentTransversalZoneSelected = null;
                    break;
            }

            // These notifications come after the switch because cleared selections may have
            // changed the Current properties to null.
            OnPropertyChanged(nameof(CurrentTransversalZone));
            OnPropertyChanged(nameof(CurrentLongitudinalBar));
            OnPropertyChanged(nameof(ShowPersonnalizedLevel));
            OnPropertyChanged(nameof(ShowEmptyPersonnalizedLevelMessage));
            // The DrawingService setter raises only when the instance changes. If the locator
            // hands back the same instance with a new model, this call still makes bindings read
            // it again.
            OnPropertyChanged(nameof(DrawingService));
            OnPropertyChanged(nameof(CurrentSection));
        }

        private void SetDrawingCurrentElement()
        {
            // The fallback used by every section when nothing is selected. It is keyed by the
            // CurrentElement name whatever the current section is.
            IDrawingService<IRectangularCageElement, IScageProject> drawing = CommonServiceLocator.ServiceLocator.Current.GetInstance<IDrawingService<IRectangularCageElement, IScageProject>>(EnumSectionZone.CurrentElement.ToString());
            drawing.SetModel(Element, Project, _scale, ProjectInfos);
            DrawingService = drawing;
        }

        public IDrawingService DrawingService
        {
            get => _drawingService;
            private set
            {
                if (_drawingService != value)
                {
                    _drawingService = value;
                    OnPropertyChanged(nameof(DrawingService));
                }
            }
        }

        /// <summary>
        /// Scaling last given to the constructor or to RefreshDrawing. It is passed to every
        /// SetModel call.
        /// </summary>
        private IScalingParameters _scale;

        /// <summary>
        /// The old view models are disposed before the list is rebuilt from the element. Selection
        /// survives because CurrentLongitudinalBar looks it up by model, not by view model.
        /// </summary>
        private void RefreshLongitudinalBars()
        {
            foreach (var longitudinalBar in LongitudinalBars)
            {
                longitudinalBar.Dispose();
            }
            LongitudinalBars.Clear();
            // Each child shares this card's context, so it sees the same project and settings.
            LongitudinalBars.AddRange(Element.GetLongitudinalBarItems().Select(x => new LongitudinalBarViewModel(x, _context)));
            OnPropertyChanged(nameof(LongitudinalBars));
            OnPropertyChanged(nameof(LongitudinalBarsCount));
        }

        private void RefreshTransversalZones()
        {
            foreach (var zone in TransversalZones)
            {
                zone.Dispose();
            }
            TransversalZones.Clear();
            // The zone list is rebuilt in the order the element returns, and the add command
            // relies on the new zone being the last entry.
            TransversalZones.AddRange(Element.GetTransversalZoneItems().Select(x => new TransversalZoneViewModel(x, _context)));
            OnPropertyChanged(nameof(TransversalZones));
            OnPropertyChanged(nameof(TransversalZonesCount));
        }

        private readonly Func<ICageElementEditorViewModel, bool> _isSelected;

        /// <summary>
        /// Without a callback the card reports itself as not selected.
        /// </summary>
        public bool IsSelected => _isSelected?.Invoke(this) ?? false;

        public IRectangularCageElement Element { get; }

        public void RefreshSelection()
        {
            OnPropertyChanged(nameof(IsSelected));
        }

        /// <summary>
        /// Adds the level to the parent cage, rebuilds the sorted strings and selects the new entry
        /// by its text. Example: levels 5 m and 1 m, then adding 3 m, gives the order 5, 3, 1 and
        /// index 1 is selected. The explicit send at the end also covers the case where the setter
        /// skipped its own message because the index was unchanged.
        /// </summary>
        public void AddPersonnalizedLevel(Length level)
        {
            Element.ParentRectangularCage.PersonnalizedLevels.Add(level);
            RefreshPersonnalizedLevels();
            int index = -1;
            for (int n = 0; n < PersonnalizedLevels.Count && index == -1; n++)
            {
                if (PersonnalizedLevels[n] == FormatLength(level))
                    index = n;
            }

            if (index != -1 && index < PersonnalizedLevels.Count)
                SelectedPersonnalizedLevelIndex = index;

            ServiceLocator.Current.GetInstance<IMessenger>().Send<RefreshMessage>(new RefreshMessage());
        }

        /// <summary>
        /// Refills the display strings highest first. It raises nothing for
        /// SelectedPersonnalizedLevelIndex. An index left beyond the new count is read as no
        /// selection by SelectedPersonnalizedLevelLength.
        /// </summary>
        private void RefreshPersonnalizedLevels()
        {
            var index = _selectedPersonnalizedLevelIndex;
            PersonnalizedLevels.Clear();

            foreach (var item in Element.ParentCage.PersonnalizedLevels.OrderByDescending(n => n.Meters))
            {
                PersonnalizedLevels.Add(FormatLength(item));
            }
            if (index != -1 && index < PersonnalizedLevels.Count)
                _selectedPersonnalizedLevelIndex = index;
        }

        /// <summary>
        /// The same formatting builds the display strings and matches them back to lengths. If the
        /// unit system changes, the list must be rebuilt before lookups match again.
        /// </summary>
        private string FormatLength(Length level)
        {

            return DataFormatter.Formater(level, EnumDataFormat.MeterLength).Get(ProjectInfos.UnitSystem, "") + " " + LengthUnit;
        }

        public string LengthUnit => Providers.DataFormater.MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";

        public string MassUnit => Providers.DataFormater.KilogramMassDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";

        /// <summary>
        /// Sent after every command edit and, as the wrapper's callback, after edits made through
        /// it. It reports the change as a cage data change.
        /// </summary>
        private void RefreshValues()
        {
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Cage, "RefreshValues", @"C:\Git\scage\ViewModels\ViewModel\Cage\CageElementEditorViewModel.cs"));
        }

        /// <summary>
        /// Validation runs on a background task, and its continuation raises the error
        /// notifications. The rest of the method does not wait for it, so the child refreshes and
        /// notifications below can complete before validation ends.
        /// </summary>
        public void RefreshResults()
        {
            _ = System.Threading.Tasks.Task.Run(() =>
            {
                // A fresh validatable model is built so that validation uses the current project
                // and project infos.
                _cageElement.SetModel(Element, new ValidatableRectangularCageElement(Element, ProjectInfos, Project));
                _cageElement.Validate(false);
            }).ContinueWith(t =>
            {
                OnPropertyChanged(nameof(Errors));
                OnPropertyChanged(nameof(ErrorColor));
                OnPropertyChanged(nameof(IsValid));
            });
            foreach (var item in TransversalZones)
            {
                item.RefreshResults();
            }
            foreach (var item in LongitudinalBars)
            {
                item.RefreshResults();
            }
            OnPropertyChanged(nameof(LongitudinalBarsWarningImage));
            OnPropertyChanged(nameof(LongitudinalBarsConflicts));
            OnPropertyChanged(nameof(IsSelected));
            OnPropertyChanged(nameof(Ztop));
            OnPropertyChanged(nameof(Zbottom));
            OnPropertyChanged(nameof(Height));
            OnPropertyChanged(nameof(TotalMass));
            OnPropertyChanged(nameof(Number));
        }

        /// <summary>
        /// Revalidates the existing validatable model without replacing it. Only Errors and
        /// ErrorColor are notified.
        /// </summary>
        public void RefreshValidityIndicators()
        {
            _ = System.Threading.Tasks.Task.Run(() =>
            {
                _cageElement.Validate(false);
            }).ContinueWith(t =>
            {
                OnPropertyChanged(nameof(Errors));
                OnPropertyChanged(nameof(ErrorColor));
            });
        }

        /// <summary>
        /// IsValid includes the children, but the text shown when invalid comes from the element's
        /// own errors only.
        /// </summary>
        public string Errors => !IsValid ? _cageElement.AllErrorsInOne : LocalizationProvider.Get("Ok");

        public Brush ErrorColor => !IsValid ? Brushes.OrangeRed : Brushes.Green;

        /// <summary>
        /// Combines the element's validity with every bar and zone. Each read calls RefreshResults
        /// on all children, even after res has become false, and Errors and ErrorColor read this
        /// property too.
        /// </summary>
        public bool IsValid
        {
            get
            {
                bool res = _cageElement.IsValid;
                foreach (var item in LongitudinalBars)
                {
                    item.RefreshResults();
                    res = res && item.IsValid;
                }
                foreach (var item in TransversalZones)
                {
                    item.RefreshResults();
                    res = res && item.IsValid;
                }
                return res;
            }
        }
        public IObservableProperty<Length> Ztop => _cageElement.Ztop;

        public IObservableProperty<Length> Zbottom => _cageElement.Zbottom;

        /// <summary>
        /// The vertical span from the lowest to the highest end among the element and all of its
        /// bars. Example: an element from 0 m to 3 m with a bar from -0.5 m to 3.2 m gives 3.7 m.
        /// </summary>
        public Length Height
        {
            get
            {
                double max = Ztop.Value.Meters;
                double min = Zbottom.Value.Meters;

                foreach (var item in _cageElement.Model.GetLongitudinalBarItems())
                {
                    max = Math.Max(max, item.Ztop.Meters);
                    max = Math.Max(max, item.Zbottom.Meters);
                    min = Math.Min(min, item.Ztop.Meters);
                    min = Math.Min(min, item.Zbottom.Meters);
                }

                return Length.FromMeters(max - min);
            }
        }

        public Mass TotalMass => _cageElement.Model.GetMass();

        public RelayCommand RemoveLevel { get; }

        public int Number => _cageElement.Model.Number;
        public RelayCommand<ITransversalZoneViewModel> CloneTransversalZone { get; }

        /// <summary>
        /// The count is read from the model, not from LongitudinalBars, so it is correct even
        /// before the list is rebuilt.
        /// </summary>
        public string LongitudinalBarsCount => $"{Element.GetLongitudinalBarItems().Count} {LocalizationProvider.Get("Bars")}";
        public RelayCommand<ILongitudinalBarViewModel> CloneLongitudinalBar { get; }

        public RelayCommand AddLongitudinalBarCommand { get; }

        public string LongitudinalBarsWarningImage => "pack://application:,,,/Resources;component/Images/Module2Icons/warning.png";

        public string LongitudinalBarsConflicts => "conflict";

        public RelayCommand<ILongitudinalBarViewModel> RemoveLongitudinalBar { get; }


        public string TransversalZonesCount => $"{Element.GetTransversalZoneItems().Count} {LocalizationProvider.Get("Zones")}";
        public RelayCommand AddTransversalZoneCommand { get; }

        public RelayCommand<ITransversalZoneViewModel> RemoveTransversalZone { get; }

        /// <summary>
        /// Updates the base card first, then each existing child in place.
        /// </summary>
        public override void Update()
        {
            base.Update();

            foreach (var item in TransversalZones)
            {
                item.Update();
            }
            foreach (var item in LongitudinalBars)
            {
                item.Update();
            }
        }

        /// <summary>
        /// Unlike the commands, this refreshes the existing children in place rather than
        /// rebuilding them. Only the level strings are rebuilt, and they are refreshed before the
        /// level-related notifications so that bindings read the new list.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();



            RefreshPersonnalizedLevels();
            OnPropertyChanged(nameof(LongitudinalBarsWarningImage));
            OnPropertyChanged(nameof(LongitudinalBarsConflicts));
            OnPropertyChanged(nameof(IsSelected));
            OnPropertyChanged(nameof(Ztop));
            OnPropertyChanged(nameof(Zbottom));
            OnPropertyChanged(nameof(Height));
            OnPropertyChanged(nameof(TotalMass));
            OnPropertyChanged(nameof(Number));
            OnPropertyChanged(nameof(Errors));
            OnPropertyChanged(nameof(IsValid));
            OnPropertyChanged(nameof(SelectedPersonnalizedLevelIndex));
            OnPropertyChanged(nameof(PersonnalizedLevels));
            OnPropertyChanged(nameof(ShowPersonnalizedLevel));
            OnPropertyChanged(nameof(ShowEmptyPersonnalizedLevelMessage));


            foreach (var item in TransversalZones)
            {
                item.Refresh();
            }
            OnPropertyChanged(nameof(TransversalZones));
            foreach (var item in LongitudinalBars)
            {
                item.Refresh();
            }
            OnPropertyChanged(nameof(LongitudinalBars));
            OnPropertyChanged(nameof(CurrentLongitudinalBar));
            OnPropertyChanged(nameof(CurrentTransversalZone));

        }

        /// <summary>
        /// Releases the wrapper when it is disposable, then every child view model still held in
        /// both lists.
        /// </summary>
        protected override void ManagedDispose()
        {
            base.ManagedDispose();
            (_cageElement as IDisposable)?.Dispose();
            foreach (var item in TransversalZones)
            {
                item.Dispose();
            }
            foreach (var item in LongitudinalBars)
            {
                item.Dispose();
            }
        }
    }
}
