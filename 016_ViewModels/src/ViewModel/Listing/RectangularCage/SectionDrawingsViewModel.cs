using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Common;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.SharedCage;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.ViewModel.Cards;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.Threading;
using SydeNo.ModelUtils;

namespace ViewModels.ViewModel.Listing.RectangularCage
{
    /// <summary>
    /// ViewModel représentant les dessins de sections pour une cage rectangulaire.
    /// </summary>
    public class SectionDrawingsViewModel : CardViewModel, ISectionDrawingsViewModel
    {
        private Length? _selectedLevel;
        private IDrawingService _drawingService;

        public ObservableCollection<Length> Levels { get; } = new ObservableCollection<Length>();
        /// <summary>
        /// Null marks "no level entered" and the add command ignores it (0 m is a level).
        /// </summary>
        private Length? _newLevel;

        /// <summary>
        /// Initialise une nouvelle instance de <see cref="SectionDrawingsViewModel"/> avec le fichier Scage spécifié.
        /// </summary>
        /// <param name="scageFile">Le fichier Scage associé.</param>
        public SectionDrawingsViewModel(IScageFile scageFile) : base(scageFile)
        {
            AddLevelCommand = new RelayCommand(() => { if (NewLevel is { } level) AddLevel(level); });
            RemoveLevelCommand = new RelayCommand<Length?>(RemoveLevel);
        }

        // --- Propriétés exposées ---

        private IScageProject Project => _context.ProjectCaseManager.CurrentCase.ScageProject;
        private IProjectInfos ProjectInfos => _context.ProjectInfos;

        public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;

        public string LengthUnit => Providers.DataFormater.MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem);

        public Length? NewLevel
        {
            get => _newLevel;
            set => SetProperty(ref _newLevel, value);
        }

        public Length? SelectedLevel
        {
            get => _selectedLevel;
            set
            {
                if (SetProperty(ref _selectedLevel, value))
                    RefreshDrawing();
            }
        }

        public RelayCommand AddLevelCommand { get; }
        public RelayCommand<Length?> RemoveLevelCommand { get; }

        public IDrawingService DrawingService
        {
            get => _drawingService;
            private set => SetProperty(ref _drawingService, value);
        }

        public bool ShowEmptyLevelsMessage => Levels.Count == 0;

        // --- Méthodes publiques ---

        /// <summary>
        /// Ajoute un niveau à la collection existante dans la liste des niveaux disponibles.
        /// Empêche les doublons et envoie un message de rafraîchissement après l'ajout.
        /// </summary>
        /// <param name="level">La valeur du niveau à ajouter.</param>
        public void AddLevel(Length level)
        {
            // The duplicate check uses Length equality on the stored levels, so only an exactly
            // equal level is rejected.
            if (!Project.Cage.PersonnalizedLevels.Contains(level))
                Project.Cage.PersonnalizedLevels.Add(level);

            // The list is rebuilt before setting the selection so the new level is already in
            // Levels when SelectedLevel changes.
            RefreshLevels();
            SelectedLevel = level;

            // Publication d’un message de rafraîchissement
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
        }

        /// <summary>
        /// Supprime un niveau de la collection des niveaux existants.
        /// Met à jour la liste et envoie un message de rafraîchissement après la suppression.
        /// </summary>
        /// <param name="level">Le niveau à supprimer (nullable).</param>
        private void RemoveLevel(Length? level)
        {
            if (!level.HasValue)
                return;

            // Removing a level absent from the list does nothing, but the refresh and message
            // still run.
            Project.Cage.PersonnalizedLevels.Remove(level.Value);
            RefreshLevels();

            ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
        }

        /// <summary>
        /// Rafraîchit la liste des niveaux en tenant compte du thread d’exécution.
        /// Si l’application utilise un dispatcher (UI thread), l’appel est renvoyé à ce thread.
        /// </summary>
        private void RefreshLevels()
        {
            // With no WPF application, as in tests, the update runs directly on the calling
            // thread.
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null)
            {
                RefreshLevelsCore();
                return;
            }

            DispatcherHelper.SafeInvoke(dispatcher, RefreshLevelsCore, CancellationToken.None, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Met à jour la collection de niveaux affichée à partir du projet.
        /// Trie les niveaux par ordre décroissant, conserve la sélection actuelle si valide,
        /// puis rafraîchit le dessin associé.
        /// </summary>
        private void RefreshLevelsCore()
        {
            // The selection is captured before Clear, because clearing the bound collection can
            // cause the view to reset it.
            var previous = _selectedLevel;

            Levels.Clear();
            foreach (var level in Project.Cage.PersonnalizedLevels.OrderByDescending(n => n.Meters))
                Levels.Add(level);

            // The previous level is kept only if it still exists. Otherwise the highest level is
            // selected, since Levels is sorted in descending order, or null if the list is empty.
            if (previous.HasValue && Levels.Contains(previous.Value))
                _selectedLevel = previous;
            else
                _selectedLevel = Levels.Count > 0 ? Levels[0] : null;

            // The backing field is set directly so that one drawing refresh happens below; the
            // change is then raised by hand.
            OnPropertyChanged(nameof(SelectedLevel));
            OnPropertyChanged(nameof(ShowEmptyLevelsMessage));
            RefreshDrawing();
        }

        /// <summary>
        /// Rafraîchit le dessin de la section de la cage rectangulaire selon le niveau sélectionné.
        /// Si aucun niveau n’est sélectionné, le dessin est effacé.
        /// </summary>
        private void RefreshDrawing()
        {
            // With no level, the drawing service is cleared so the view shows nothing.
            if (!_selectedLevel.HasValue)
            {
                DrawingService = null;
                return;
            }

            // The height scale gets a 15% allowance, so a 40 cm thickness scales as 46.
            var param = new ScalingParameters
            {
                XScale = Project.Cage.CageProperties.Width.Centimeters,
                YScale = Project.Cage.CageProperties.Thickness.Centimeters * 1.15,
                ScalingMargin = 0.05
            };

            // The drawing service is resolved by the name of the rectangular section zone.
            var service = ServiceLocator.Current.GetInstance<IDrawingService<Tuple<IRectangularCage, Length>, IScageProject>>(
                EnumSectionZone.PersonnalizedLevel.ToString());

            service.SetModel(new Tuple<IRectangularCage, Length>(Project.Cage, _selectedLevel.Value), Project, param,
                ProjectInfos);

            DrawingService = service;
        }

        public override void Update()
        {
            base.Update();
            RefreshLevels();
        }

        public override void Refresh()
        {
            base.Refresh();
            RefreshLevels();
            OnPropertyChanged(nameof(UnitSystem));
            OnPropertyChanged(nameof(LengthUnit));
            OnPropertyChanged(nameof(NewLevel));
        }
    }
}
