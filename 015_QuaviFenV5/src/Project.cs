using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using QuaviFen.Actions;
using QuaviFen.CasDeCharges;
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;
using QuaviFen.DonneesInitiales.CoefPartiels;
using QuaviFen.DrawingSettings;
using QuaviFen.Localization;
using QuaviFen.Resultats;
using QuaviFen.Serialization;
using Hasp4Krea;
using Hasp4KRea.Connectors;
using Ionic.Zip;

namespace QuaviFen
{
    /// <summary>
    ///     Classe racine d'un projet. Contient l'ensemble des données de l'études et des résultats des calculs.
    /// </summary>
    public partial class Project : SerializableDataCenter<Project>, ITransposable
    {
        #region Fields

        private bool _isModified;
        private DonneesProjet _donneesProjet1;
        private DonneesProjet _donneesProjet2;
        private DrawingSettings.DrawingSettings _drawingSettings;
        private IProjectCodec _projectCodec;

        #endregion Fields

        #region Events

        private event EventHandler ProjectUpdated;

        #endregion Events

        /// <summary>
        /// Retourne la liste des famille actives.
        /// Comme il n'est pas nécessaire de stocker les familles actives dans le projet, on calcule la liste depuis une méthode.
        /// </summary>
        /// <returns>Liste des familles actives.</returns>
        public List<Famille> GetActiveFamillies()
        {
            // Derived from the load combinations on each call, not stored.
            return ProjectOptions.CombinaisonsDeCharges.GetListeFamilles();
        }

        #region Public Methods

        /// <summary>
        /// Abonne la méthode projectUpdatedMethod à l'évènement ProjectUpdated.
        /// </summary>
        /// <param name="projectUpdatedMethod">Méthode à abonner.</param>
        public void SuscribeToSource(EventHandler projectUpdatedMethod)
        {
            ProjectUpdated += projectUpdatedMethod;
        }

        /// <summary>
        /// Désabonne la méthode projectUpdatedMethod à l'évènement ProjectUpdated.
        /// </summary>
        /// <param name="projectUpdatedMethod">Méthode à désabonner.</param>
        public void UnsuscribeFromSource(EventHandler projectUpdatedMethod)
        {
            ProjectUpdated -= projectUpdatedMethod;
        }

        #endregion Public Methods

        #region Public Properties

        /// <summary>
        ///     Retourne un booléen précisant si le projet comporte une erreur
        /// </summary>
        [XmlIgnore]
        public bool HasError { get; private set; }

        /// <summary>
        ///     Retourne ou défini le chemin fichier du projet actuel
        /// </summary>
        public string ProjectFilePath { get; set; }

        /// <summary>
        ///     Retourne ou défini la version du programme
        /// </summary>
        public string ProgramVersion { get; set; }

        /// <summary>
        /// Retourne ou défini la date du dernier calcul (yyyy-MM-dd HH:mm:ss ou None)
        /// Fonction uniquement d'informatio enregistrée dans le projet, n'est pas synchro avec le résultat valable.
        /// </summary>
        public string LastCalculation { get; set; }

        /// <summary>
        ///     Retourne ou defini un booléen précisant si le projet a été modifié
        /// </summary>
        [XmlIgnore]
        public bool IsModified
        {
            get => _isModified;
            set
            {
                _isModified = value;
                // Setting the flag to true also resets IsChecked and clears every result, so the
                // next CheckIntegrity does a full pass. Setting it to false, as Save does, keeps
                // the results.
                if (IsModified)
                {
                    IsChecked = false;
                    ClearAllResults();
                }
            }
        }

        /// <summary>
        ///     Retoune ou défini un booléen précisant si le projet a été vérifié
        /// </summary>
        [XmlIgnore]
        public bool IsChecked { private get; set; }

        /// <summary>
        ///     Retourne un booléen précisant l'état du projet quant à la présence de résultats de calcul
        /// </summary>
        [XmlIgnore]
        public bool HasCalculationResults => PhasesCount > 1 && DonneesProjet1.Phasage.Phases[1].HasResults(ProjectOptions.EffectuerVerificationsELU);

        /// <summary>
        ///     Retourne ou defini un booléen précisant si des résultats ELU sont présent dans notre projet
        /// </summary>
        [XmlIgnore]
        public bool HasEluResults { get; set; }

        /// <summary>
        ///     Retourne un booléen précisant l'état du projet quant à la présence de résultats de calcul Kranz.
        /// </summary>
        [XmlIgnore]
        public bool HasKranzResults
        {
            get
            {
                var result = false;
                if (HasCalculationResults)
                {
                    // Kranz results on either wall count.
                    result = DonneesProjet1.HasKranzResult;
                    if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran && !result)
                    {
                        result = DonneesProjet2.HasKranzResult;
                    }
                }
                return result;
            }
        }

        /// <summary>
        ///     Retourne ou défini l'objet contenant toute les options du projet
        /// </summary>
        public ProjectOptions ProjectOptions { get; set; }

        /// <summary>
        ///     Retourne ou défini la phase selectionnée
        /// </summary>
        public int SelectedPhaseIndex { get; set; }

        /// <summary>
        /// Retourne ou défini le projet Ecran 1 lié au projet en cours
        /// </summary>
        public DonneesProjet DonneesProjet1
        {
            get => _donneesProjet1;
            set
            {
                _donneesProjet1 = value;
                // The value must not be null: the setter dereferences it to attach the parent
                // project. DonneesProjet2 and DrawingSettings do accept null.
                _donneesProjet1.ParentProject = this;
            }
        }

        /// <summary>
        /// Retourne ou défini le projet Ecran 2 lié au projet en cours
        /// </summary>
        public DonneesProjet DonneesProjet2
        {
            get => _donneesProjet2;
            set
            {
                _donneesProjet2 = value;
                if (null != _donneesProjet2)
                {
                    _donneesProjet2.ParentProject = this;
                }
            }
        }

        /// <summary>
        ///     Retourne ou défini la date du dernier calcul
        /// </summary>
        public DateTime DateDernierCalcul { get; set; }

        /// <summary>
        /// Retourne ou défini le settings des plans
        /// </summary>
        public DrawingSettings.DrawingSettings DrawingSettings
        {
            get => _drawingSettings;
            set
            {
                _drawingSettings = value;
                if (null != _drawingSettings)
                {
                    _drawingSettings.ParentProject = this;
                }
            }
        }

        /// <summary>
        /// Retourne un booléen indiquant si l'écran est en enceinte cylindrique
        /// </summary>
        public bool EnceinteCylindrique
        {
            get
            {
                // The project counts as cylindrical if either wall is cylindrical.
                var result = DonneesProjet1.ProprietesEcran.EnceinteCylindrique;
                if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                {
                    result = result || DonneesProjet2.ProprietesEcran.EnceinteCylindrique;
                }
                return result;
            }
        }
        #endregion Public Properties

        #region Constructors

        /// <summary>
        ///     <para>DO NOT USE</para>
        ///     <para>Used only for serialization !!!</para>
        /// </summary>
        [Obsolete("Ne pas utiliser, présent uniquement pour sérialisation")]
        public Project()
        {
        }

        /// <summary>
        ///     Constructeur d'un projet via des options
        /// </summary>
        /// <param name="options">Les options</param>
        public Project(ProjectOptions options, IProjectCodec codec)
        {
            ProjectFilePath = string.Empty;
            ProjectOptions = options;
            SetCodec(codec);
            // The backing field is written directly so the setter's ClearAllResults does not run
            // before DonneesProjet1 exists.
            _isModified = false;
            SelectedPhaseIndex = 0;
            DonneesProjet1 = new DonneesProjet(this);
            DonneesProjet2 = null;
            DateDernierCalcul = DateTime.MinValue;
            DrawingSettings = new DrawingSettings.DrawingSettings(this);

            // This goes through the setter on purpose, so the new project starts unchecked and
            // without results. It must stay after DonneesProjet1 is assigned, because
            // ClearAllResults dereferences it.
            IsModified = true;
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Assigne le codec utilisé pour sauvegarder le projet
        /// </summary>
        public void SetCodec(IProjectCodec codec)
        {
            _projectCodec = codec;
        }

        public void InitSource()
        {
            DonneesProjet1.InitSource();
            DonneesProjet2?.InitSource();
        }

        /// <summary>
        /// Initialise certaines variables afin que le projet soit correctement qualifié en example
        /// </summary>
        public void SetExemple()
        {
            _isModified = true;
        }

        public bool SuspendProjectUpdatedEvent { get; set; }

        /// <summary>
        ///     Lance l'évènement ProjectUpdated
        /// </summary>
        public void FireProjectUpdatedEvent()
        {
            // While suspended, for example during InitPhasageEcran2FromEcran1, subscribers are not
            // notified.
            if (!SuspendProjectUpdatedEvent && ProjectUpdated != null)
            {
                ProjectUpdated(this, new EventArgs());
            }
        }

        /// <summary>
        ///     Envoi la commande de check du projet
        /// </summary>
        public void CheckIntegrity()
        {
            // On ne check l'intégrité que tant que le projet ne s'est pas vu appliquer une modification.
            if (!IsChecked)
            {
                HasError = false;

                if (ProjectOptions.EffectuerVerificationsELU)
                {
                    // Unless the coefficients are custom, they are reset each check to the
                    // program's preset for the chosen standard.
                    if (ProjectOptions.PartialCoefs.CoefficientsPartielsName != ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises)
                    {
                        ProjectOptions.PartialCoefs.CopyFrom(
                            ProgramCoefficientsPartiels.Instance.GetCoefficientsPartielsByNormeForCurrentProgram(
                                ProjectOptions.PartialCoefs.CoefficientsPartielsName));
                    }

                    if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                    {
                        // In a double-wall project, each wall-2 phase takes the nature of the
                        // wall-1 phase at the same raw index. This relies on both phasages keeping
                        // the same phase count and order.
                        DonneesProjet2.Phasage.Phases.ForEach(n => n.NaturePhase = DonneesProjet1.Phasage.Phases[n.IndexInPhasageList].NaturePhase);
                    }

                    HasError = HasError || !ProjectOptions.PartialCoefs.IsValid();
                }

                // With the short-circuit, an invalid partial-coefficient set already makes
                // HasError true, so the wall-1 phasage check is skipped in that case.
                HasError = HasError || !DonneesProjet1.Phasage.CheckIntegrity();

                if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                {
                    // The wall-2 check is written first so it always runs, even when HasError is
                    // already true; swapping the operands would let short-circuiting skip it.
                    HasError = !DonneesProjet2.Phasage.CheckIntegrity() || HasError;
                }

                // On indique au checker que l'on est parfaitement intègre car on vient d'effectuer les recalculs nécessaires à l'intégrité du projet
                IsChecked = true;
            }

            // Sécurité sur la phase selectionnée
            if (SelectedPhaseIndex < 0 || SelectedPhaseIndex >= PhasesCount)
            {
                // Keeps the selection valid after phases were removed or reloaded. Index 0 is the
                // initial phase.
                SelectedPhaseIndex = 0;
            }

            // Si le projet a plusieurs branches, on ne peut pas calculer les calculs de résistance des profilés dans certains cas
            // Dans ce cas, la combinaison est automatiquement désactivée.
            if (ProjectOptions.CombinaisonsDeCharges.IsEnabled && HasSeveralBranches)
            {
                // With several branches, the load combinations are switched off and stay off until
                // re-enabled elsewhere.
                ProjectOptions.CombinaisonsDeCharges.IsEnabled = false;
            }
        }

        /// <summary>
        ///     Retourne un booléen indiquant si le projet possède plusieurs branches
        /// </summary>
        [XmlIgnore]
        public bool HasSeveralBranches { get; private set; }

        /// <summary>
        ///     Met à jour les informations de branches pour le DonneesProjet1
        /// </summary>
        public void UpdateBranchInfos()
        {
            // The flag is false when wall 1 or its phasage is missing.
            HasSeveralBranches = DonneesProjet1?.Phasage != null && DonneesProjet1.Phasage.HasSeveralBranches;

            // Attention, on part du principe que la mise à jour de l'information de branch n'est nécessaire qu'à partir de la phase 1.
            DonneesProjet1.Phasage.UpdateBranchNames(DonneesProjet1.Phasage.InitialPhase, string.Empty, 0, 0);

            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                // Branch names and numbers are copied from wall 1 by raw index, so wall 2 must
                // have the same phase count.
                for (var i = 0; i < PhasesCount; i++)
                {
                    DonneesProjet2.Phasage.Phases[i].BranchName = DonneesProjet1.Phasage.Phases[i].BranchName;
                    DonneesProjet2.Phasage.Phases[i].PhaseNumberInBranch = DonneesProjet1.Phasage.Phases[i].PhaseNumberInBranch;
                }
            }
        }

        /// <summary>
        ///     Ajoute une nouvelle phase au tableau de phasage
        /// </summary>
        /// <param name="parentPhase">Paramètre optionnel. La phase parent souhaitée. Si non défini, on l'ajoute à la fin</param>
        /// <param name="selectAddedPhase">Paramètre optionnel. Si true, la phase ajoutée est celle sélectionnée</param>
        public Phase AddNewPhase(Phase parentPhase = null, bool selectAddedPhase = false)
        {
            // A phasage holds at most 100 phases. At the limit nothing is added and null is
            // returned, so callers must handle null.
            if (PhasesCount >= 100)
            {
                return null;
            }

            if (null == parentPhase)
            {
                // With no explicit parent, the new phase hangs under the last phase in
                // branch-hierarchy order.
                parentPhase = DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy().Last();
            }

            // The parent must belong to wall 1. Wall-2 phases are never accepted as parents here.
            if (!DonneesProjet1.Phasage.Phases.Contains(parentPhase))
            {
                throw new Exception("The parentPhase does not exist in current phasage");
            }

            // Création de la phase
            var newPhase = new Phase(DonneesProjet1.Phasage);
            // The new phase is appended to the raw list. Its position in the ordered list comes
            // from PreviousPhaseID, which is set next.
            DonneesProjet1.Phasage.Phases.Add(newPhase);
            newPhase.PreviousPhaseID = parentPhase.Identifiant;
            // Si la phase est éligible à la sélection dans le dialog HMIN, on la passe en console
            // Le passage en console concerne à la fois la phase sur écran 1 que sur erran 2
            if (newPhase.CanSetEcranConsole)
            {
                newPhase.EcranConsole = true;
            }

            // Si le projet est à double ecran, la phase est également ajoutée sur le second écran. Il y a donc toujours équivalence entre le nombre de phases sur les deux parois.
            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran && DonneesProjet2 != null)
            {
                // Création de la phase
                var newPhase2 = new Phase(DonneesProjet2.Phasage);
                // The wall-2 phase is appended at the same raw index as the wall-1 phase, which
                // keeps the index pairing between walls. Only wall 1 gets a PreviousPhaseID here.
                DonneesProjet2.Phasage.Phases.Add(newPhase2);
                // Si la phase est éligible à la sélection dans le dialog HMIN, on la passe en console
                // Le passage en console concerne à la fois la phase sur écran 1 que sur erran 2
                if (newPhase2.CanSetEcranConsole)
                {
                    newPhase2.EcranConsole = true;
                }
            }

            // Si une combinaison est active, la phase est également ajoutée aux combinaisons
            if (ProjectOptions.CombinaisonsDeCharges.IsEnabled)
            {
                // Combination rows must stay in step with the phase count minus the initial phase.
                ProjectOptions.CombinaisonsDeCharges.AddPhase();
            }

            UpdateBranchInfos();
            FireProjectUpdatedEvent();

            if (selectAddedPhase)
            {
                // The index is looked up after UpdateBranchInfos, in the final hierarchy order.
                SelectedPhaseIndex = DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy().IndexOf(newPhase);
            }

            return newPhase;
        }

        /// <summary>
        ///     Supprime une phase du tableau de phasage
        /// </summary>
        /// <param name="phaseIndex">Phase à supprimer</param>
        /// <param name="confirmCascadeActionDesactivable">Méthode embarquée pour confirmer la suppression en cascade des actions désactivables</param>
        public string RemovePhase(int phaseIndex, Func<string, bool> confirmCascadeActionDesactivable)
        {
            // La première phase ne peut être supprimée
            if (phaseIndex <= 0 || phaseIndex >= PhasesCount)
            {
                return string.Empty;
            }

            var orderedPhases = DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy();
            var phase = orderedPhases[phaseIndex];
            var previousPhaseGuid = phase.PreviousPhaseID;
            var listOfChildren = phase.GetChildren(true);

            var errorMessage = string.Empty;
            foreach (var action in orderedPhases[phaseIndex].Actions.Where(n => n is ActionDesactivable).Cast<ActionDesactivable>().ToList())
            {
                // The cascade check can already delete deactivating actions in other phases, after
                // the user confirms, before a later action in this loop stops the removal.
                if (!CheckProjectIntegrityOnAction(action, false, confirmCascadeActionDesactivable, out errorMessage))
                {
                    return Localizer[errorMessage, LocalizedGroup.Erreurs];
                }
            }

            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran && DonneesProjet2 != null)
            {
                foreach (var action in DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[phaseIndex].Actions.Where(n => n is ActionDesactivable).Cast<ActionDesactivable>().ToList())
                {
                    if(!CheckProjectIntegrityOnAction(action, false, confirmCascadeActionDesactivable, out errorMessage))
                    {
                        return Localizer[errorMessage, LocalizedGroup.Erreurs];
                    }
                }
            }
            // ...puis on supprime la phase...
            DonneesProjet1.Phasage.Phases.Remove(orderedPhases[phaseIndex]);

            // ...et on supprime la phase de projet 2 si nécessaire. C'est nécessaire de vérifier qu'il y a bien des actions à supprimer maintenant sinon les indexs ne marcheront plus car il y aura un décalage entre les deux écrans
            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran && DonneesProjet2 != null)
            {
                // The wall-2 phase is removed by the same ordered index, which keeps both walls at
                // the same phase count. Index-based lookups such as GetSamePhaseOnWall depend on
                // this.
                DonneesProjet2.Phasage.Phases.Remove(DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[phaseIndex]);
            }

            if (ProjectOptions.CombinaisonsDeCharges.IsEnabled)
            {
                // Combination rows exclude the initial phase, so row i belongs to phase i+1. For
                // example, removing phase 3 removes row 2, and the rows are then renumbered 1..n.
                ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons.RemoveAt(phaseIndex - 1);
                for (int i = 0; i < ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons.Count; i++)
                {
                    // NumPhase is 1-based and must match the row position after the removal.
                    ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons[i].NumPhase = i + 1;
                }
            }
            // Mise à jour des enfants
            listOfChildren.ForEach(child =>
            {
                // The children of the removed phase are reattached to its parent, so the branch
                // tree stays connected.
                child.PreviousPhaseID = previousPhaseGuid;
            });

            // On met à jour la phase sélectionnée pour éviter un null pointer exception
            if (listOfChildren.Count == 0)
            {
                // With no children, the parent becomes selected. Otherwise the first child does,
                // so the selection points to an existing phase.
                SelectedPhaseIndex = DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy().IndexOf(phase.PreviousPhase);
            }
            else
            {
                SelectedPhaseIndex = DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy().IndexOf(listOfChildren.First());
            }

            // Si l'on supprsime la phase qui est source de divergence, il est possible qu'on souhaite supprimer une phase dans une branche différente si la branche est devenu plus courte
            UpdateBranchInfos();


            // On met à jour le projet pour maintenir son intégrité
            UpdateProjectForIntegrity();

            FireProjectUpdatedEvent();
            return string.Empty;
        }

        /// <summary>
        /// Déplace une action vers une autre phase
        /// </summary>
        /// <param name="action">L'action à déplacer.</param>
        /// <param name="toPhase">La phase de destination.</param>
        public void MoveAction(KReaAction action, Phase toPhase)
        {
            var actionsTypeWithOppositeWall = new[] { EnumActions.AncrageLiaison, EnumActions.Dalle };
            // L'ancrage deliaison est supprimé de la première à la seconde et vice versa
            // On ajoute la liaison dans la nouvelle position
            // En mode double écran on dupplique le changement sur l'autre écran
            if (action.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran && actionsTypeWithOppositeWall.Contains(action.TypeAction))
            {
                // Ancrage liaison and dalle actions exist as the same instance in both walls'
                // phases, so the move is done on both walls. ParentPhase then points to the wall-1
                // phase.
                var parentPhaseSameEcr1 = GetSamePhaseOnWall(EnumEcran.Ecran1, action.ParentPhase);
                var parentPhaseSameEcr2 = GetSamePhaseOnWall(EnumEcran.Ecran2, action.ParentPhase);
                var phaseSameEcr1 = GetSamePhaseOnWall(EnumEcran.Ecran1, toPhase);
                phaseSameEcr1.Actions.Add(action);
                parentPhaseSameEcr1.Actions.Remove(action);

                var phaseSameEcr2 = GetSamePhaseOnWall(EnumEcran.Ecran2, toPhase);

                phaseSameEcr2.Actions.Add(action);
                parentPhaseSameEcr2.Actions.Remove(action);

                action.ParentPhase = phaseSameEcr1;
            }
            else
            {
                // On déplace l'action dans une de simple écran ou la derniere de double écran
                var parentPhase = action.ParentPhase;

                // On l'ajoute dans la nouvelle phase
                toPhase.Actions.Add(action);

                // On la supprime de l'ancienne
                parentPhase.Actions.Remove(action);

                action.ParentPhase = toPhase;
            }


            // On regarde si elle est coherente dans sa nouvel emplacement
            action.CheckIntegrity();

            FireProjectUpdatedEvent();
        }

        /// <summary>
        /// Déplace une phase d'un endroit à un autre.
        /// </summary>
        /// <param name="phaseIndexStart">La phase de départ.</param>
        /// <param name="phaseIndexEnd">La phase de destination.</param>
        public void MovePhaseFromTo(int phaseIndexStart, int phaseIndexEnd)
        {
            // On ne peut pas bouger la première phase et on vérifie qu'on ne dépasse pas
            if (phaseIndexStart <= 0 || phaseIndexStart >= PhasesCount || phaseIndexEnd <= 0 || phaseIndexEnd >= PhasesCount)
            {
                return;
            }

            // On récupère la phase à bougé
            DonneesProjet1.Phasage.MovePhase(phaseIndexStart, phaseIndexEnd);

            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran && null != DonneesProjet2)
            {
                DonneesProjet2.Phasage.MovePhase(phaseIndexStart, phaseIndexEnd);
            }

            if (ProjectOptions.CombinaisonsDeCharges.IsEnabled)
            {
                // The combination row follows its phase and is offset by one for the initial
                // phase. For example, moving phase 4 to 2 takes row 3 out and inserts it at row 1.
                TableauPhasageRow rowTomove = ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons[phaseIndexStart - 1];
                ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons.RemoveAt(phaseIndexStart - 1);
                ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons.Insert(phaseIndexEnd - 1, rowTomove);

                for (int i = 0; i < ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons.Count; i++)
                {
                    // Renumber all rows so that NumPhase again equals position + 1.
                    ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons[i].NumPhase = i + 1;
                }
            }

            SelectedPhaseIndex = phaseIndexEnd;

            FireProjectUpdatedEvent();
        }

        /// <summary>
        ///     Initialise le phasage de l'écran 2 à partir de l'écran 1
        /// </summary>
        public void InitPhasageEcran2FromEcran1()
        {
            if (DonneesProjet2 == null)
            {
                return;
            }

            // Wall 2 is rebuilt as one phase per wall-1 phase, with the name copied as an entered
            // name. Notifications are held back during the rebuild.
            SuspendProjectUpdatedEvent = true;
            DonneesProjet2.Phasage.Phases.Clear();

            foreach (var item in DonneesProjet1.Phasage.Phases)
            {
                var newPhase = new Phase(DonneesProjet2.Phasage);
                DonneesProjet2.Phasage.Phases.Add(newPhase);
                newPhase.NomPhaseSaisi = item.NomPhase;
            }

            SuspendProjectUpdatedEvent = false;
        }

        /// <summary>
        /// Charge les résultats d'un fichier exporté.
        /// </summary>
        /// <param name="decoder">Classe de décodage des résultats utilisée.</param>
        public bool ChargeResultats(IResultDecoder decoder)
        {
            return decoder.ChargeResultatsProjet(this);
        }

        /// <summary>
        /// Crée les enveloppes des résultats.
        /// </summary>
        public void CreateEnveloppes()
        {
            DonneesProjet1.Phasage.ResultatsEnveloppesELS.Clear();
            DonneesProjet1.Phasage.ResultatsEnveloppesELU.Clear();

            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                DonneesProjet2.Phasage.ResultatsEnveloppesELS.Clear();
                DonneesProjet2.Phasage.ResultatsEnveloppesELU.Clear();

                // Wall 2 takes the requested envelopes from wall 1 before either wall's envelopes
                // are computed.
                DonneesProjet2.Phasage.ImportAskedEnv(DonneesProjet1.Phasage);

                DonneesProjet1.Phasage.UpdateResultatsEnveloppes(EnumTypeVerification.ELS);
                DonneesProjet2.Phasage.UpdateResultatsEnveloppes(EnumTypeVerification.ELS);

                // ULS envelopes are built only when ULS checks are enabled and ULS results were
                // loaded.
                if (ProjectOptions.EffectuerVerificationsELU && HasEluResults)
                {
                    DonneesProjet1.Phasage.UpdateResultatsEnveloppes(EnumTypeVerification.ELU);
                    DonneesProjet2.Phasage.UpdateResultatsEnveloppes(EnumTypeVerification.ELU);
                }
            }
            else if (ProjectOptions.TypeProjet == EnumTypeProjet.SimpleEcran)
            {
                DonneesProjet1.Phasage.UpdateResultatsEnveloppes(EnumTypeVerification.ELS);
                if (ProjectOptions.EffectuerVerificationsELU && HasEluResults)
                {
                    DonneesProjet1.Phasage.UpdateResultatsEnveloppes(EnumTypeVerification.ELU);
                }
            }
        }

        /// <summary>
        /// Supprime tous les résultats de calculs (ELS, ELU, Kranz).
        /// </summary>
        public void ClearAllResults(bool resetLastCalculation = true)
        {
            if (resetLastCalculation)
            {
                // "None" is the stored value that means no calculation.
                LastCalculation = "None";
            }

            DonneesProjet1.ClearAllResults();

            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                DonneesProjet2.ClearAllResults();
            }
        }

        /// <summary>
        /// Supprime tous les résultats concernant l'acier.
        /// </summary>
        public void ClearULSResults()
        {
            DonneesProjet1.ClearULSResults();

            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                DonneesProjet2.ClearULSResults();
            }

            // Only this method resets the ULS-results flag.
            HasEluResults = false;
        }

        /// <summary>
        /// Envoi la commande de vérification de toutes les pieux selectionné dans la vue.
        /// </summary>
        public void CheckSelectedPiles(out string errorMessageEcran1, out string errorMessageEcran2, bool isAmretain)
        {
            errorMessageEcran1 = DonneesProjet1.CheckSelectedPiles(EnumEcran.Ecran1, isAmretain);

            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran && DonneesProjet2 != null)
            {
                errorMessageEcran2 = DonneesProjet2.CheckSelectedPiles(EnumEcran.Ecran2, isAmretain);
            }
            else
            {
                errorMessageEcran2 = string.Empty;
            }
        }

        /// <summary>
        /// Lance le calcul et charge les résultats.
        /// </summary>
        /// <param name="protection">Objet de protection.</param>
        /// <param name="splashScreenManager">Interface d'affichage de loader.</param>
        /// <param name="decoder">Classe de décodage des résultats utilisée.</param>
        /// <param name="encoder">Classe d'encodage des données en entrée.</param>
        /// <param name="keepTempFile">Booléen indiquant si le dossier Temp doit où non être supprimé à la fin du traitement.</param>
        /// <returns>Retourne une chaine vide si le calcul a réussi, un message d'erreur dans le cas contraire.</returns>
        public string CalculeAndLoadResults(Hasp4KReaConnect protection, IWaitFormManager splashScreenManager, IResultDecoder decoder, IProjectEncoder encoder, bool keepTempFile)
        {
            try
            {
                // Vérification de la protection
                if (!protection.IsLoggedIn) return string.Empty;

                // Vérification des piles chargées
                CheckSelectedPiles(out var errorMessageEcran1, out var errorMessageEcran2, protection.ModeDeConnexion == ModeConnexion.AMRetain);
                // Pile checks come before CheckIfCalculPossible, which saves the project, so a
                // pile error returns before anything is saved.
                if (!string.IsNullOrEmpty(errorMessageEcran1)) return errorMessageEcran1;
                if (!string.IsNullOrEmpty(errorMessageEcran2)) return errorMessageEcran2;

                // Vérification des paramètres du calcul et préparation
                var calculMessage = CheckIfCalculPossible(protection);
                if (calculMessage != string.Empty) return calculMessage;

                // Lancement du traitement
                if (null != splashScreenManager)
                {
                    splashScreenManager.ShowWaitForm();
                    splashScreenManager.SendCommand(WaitFormCommand.Init, true);
                }

                // Calcul
                calculMessage = Calcule(protection, splashScreenManager, encoder);
                if (calculMessage != string.Empty) return calculMessage;

                // Sauvegarde du résultat
                SaveTmpResultsToZip(keepTempFile);

                // Chargement des résultats
                DateDernierCalcul = DateTime.Now;
                if (ChargeResultats(decoder))
                {
                    CreateEnveloppes();

                    // Si on est en mode évaluation, on supprime le residu du fichier des pieds
                    if (protection.IsEvaluation)
                    {
                        // In evaluation mode, the result archive is deleted once its content is
                        // loaded, so no result file is left on disk.
                        File.Delete(GetResultFilePath());
                    }
                }
                else
                {
                    ClearAllResults();
                    if (splashScreenManager != null && splashScreenManager.IsSplashFormVisible)
                    {
                        splashScreenManager.CloseWaitForm();
                    }
                    return Localizer["MainForm.CalculError", LocalizedGroup.Messages];
                }
            }
            catch (Exception ex)
            {
                // A failure, such as an engine that cannot be started, is logged and returned as an error.
                ExceptionManager.ManageException(ex, LogLevel.ERROR);
                return Localizer["MainForm.CalculError", LocalizedGroup.Messages];
            }
            finally
            {
                if (splashScreenManager != null && splashScreenManager.IsSplashFormVisible)
                {
                    splashScreenManager.CloseWaitForm();
                }
            }

            return string.Empty;
        }


        /// <summary>
        /// Lance le calcul et sauvegarde le résultats au format décimal.
        /// </summary>
        /// <param name="protection">Objet de protection.</param>
        /// <param name="splashScreenManager">Interface d'affichage de loader.</param>
        /// <param name="encoder">Classe d'encodage des données en entrée.</param>
        /// <param name="targetPath">Le chemin dans laquelle les fichiers seront exportés.</param>
        /// <returns>Retourne une chaine vide si le calcul a réussi, un message d'erreur dans le cas contraire.</returns>
        public string CalculeDecimal(Hasp4KReaConnect protection, IWaitFormManager splashScreenManager, IProjectEncoder encoder, string targetPath)
        {
            try
            {
                // Vérification de la protection
                if (!protection.IsLoggedIn) return string.Empty;

                // Vérification des paramètres du calcul et préparation
                var calculMessage = CheckIfCalculPossible(protection);
                if (calculMessage != string.Empty) return calculMessage;

                // Lancement du traitement
                if (null != splashScreenManager)
                {
                    splashScreenManager.ShowWaitForm();
                    splashScreenManager.SendCommand(WaitFormCommand.Init, true);
                }

                //Create and delete again decprint in the case of a calcul in only decimal mode
                var decPrintFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\decprint";

                if (!File.Exists(decPrintFilePath))
                {
                    File.Create(decPrintFilePath).Dispose();
                }

                // Calcul
                calculMessage = Calcule(protection, splashScreenManager, encoder, true);
                if (calculMessage != string.Empty) return calculMessage;

                // Sauvegarde du résultat
                SaveTmpResultsToDirectory(targetPath);

                // Suppression du fichier decprint
                File.Delete(decPrintFilePath);

                if (splashScreenManager != null && splashScreenManager.IsSplashFormVisible)
                {
                    splashScreenManager.CloseWaitForm();
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, LogLevel.ERROR);
                return Localizer["MainForm.CalculError", LocalizedGroup.Messages];
            }
            finally
            {
                if (splashScreenManager != null && splashScreenManager.IsSplashFormVisible)
                {
                    splashScreenManager.CloseWaitForm();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Lance le calcul.
        /// </summary>
        /// <param name="protection">Objet de protection.</param>
        /// <param name="splashScreenManager">Interface d'affichage de loader.</param>
        /// <param name="encoder">Classe d'encodage des données en entrée.</param>
        /// <param name="decimalMode">Booléen précisant si on ne veux calculer que les résultats décimaux.</param>
        /// <returns>Retourne une chaine vide si le calcul a réussi, un message d'erreur dans le cas contraire.</returns>
        private string Calcule(Hasp4KReaConnect protection, IWaitFormManager splashScreenManager, IProjectEncoder encoder, bool decimalMode = false)
        {
            // Enregistrement des dll qui gère l'encoding afin que l'Encoding.GetEncoding(1252) ne retourne plus l'erreur : The code page XXXX is not supported
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            // Créé les fichiers .k file et FileOut
            var targetPath = Tools.GetCalculationFilePathWithoutExtension(ProjectFilePath);
            encoder.Encode(this, targetPath);

            // Ecriture du nom du dossier dans le fichier input.txt
            var executingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The input file holds one quoted path to the encoded .ik001 file, so spaces in the
            // path survive.
            var sContent = string.Format(@"""{0}"""
                , targetPath + ".ik001");
            File.WriteAllText(executingDirectory + "\\inputEcran.txt", sContent, Encoding.GetEncoding(1252));
            // The engine is started by bare file name with shell execute off, so the working
            // directory is set to the executable's folder where the engine and inputEcran.txt are.
            Directory.SetCurrentDirectory(executingDirectory);
            var decPrintFilePath = executingDirectory + "\\decprint";
            // The decprint file marks a decimal-only run. A normal run removes any leftover one so
            // that it produces full results.
            if (!decimalMode && File.Exists(decPrintFilePath))
            {
                File.Delete(decPrintFilePath);
            }

            // Lancement du process de calcul
            var calculApp = "ecran_mono.exe";
            // The engine executable depends on the licence mode. Evaluation licences under Ldk use
            // a separate executable, and any other mode keeps ecran_mono.exe.
            switch(protection.ModeDeConnexion)
            {
                case ModeConnexion.AMRetain: calculApp = "ecran_amr.exe"; break;
                case ModeConnexion.KReaLDK:
                    if (protection.IsEvaluation)
                        calculApp = "ecran_eval.exe";
                    else
                        calculApp = "ecran_ldk.exe";
                break;
            }
            var process = Process.Start(new ProcessStartInfo
            {
                FileName = calculApp,
                Arguments = "",
                UseShellExecute = false,
                // The output is never read: a redirected pipe would fill up and block the engine.
                RedirectStandardOutput = false,
                CreateNoWindow = true
            });

            // Attend la fin du process ecran.exe pendant 5 minutes
            var bTerminated = false;
            // 300000 ms is 5 minutes. If Process.Start returns null, bTerminated stays false and
            // the timeout path is taken.
            if (null != process) bTerminated = process.WaitForExit(300000);

            // After a timeout, the process is killed, the error is logged and the results are
            // cleared, and an error message is returned so that no incomplete result is loaded.
            if (!bTerminated)
            {
                // Tue de force le process au cas où
                if (process != null && !process.HasExited)
                {
                    process.Kill();
                }

                if (splashScreenManager != null && splashScreenManager.IsSplashFormVisible)
                {
                    splashScreenManager.CloseWaitForm();
                }
                ExceptionManager.ManageException(new Exception("Process ecran.exe not completed"), LogLevel.ERROR);
                ClearAllResults();
                return Localizer["MainForm.CalculError", LocalizedGroup.Messages];
            }
            else if (process.ExitCode != 0)
            {
                if (splashScreenManager != null && splashScreenManager.IsSplashFormVisible)
                {
                    splashScreenManager.CloseWaitForm();
                }

                // Réinitialise le résultat.
                ClearAllResults();
                if (splashScreenManager != null && splashScreenManager.IsSplashFormVisible)
                {
                    splashScreenManager.CloseWaitForm();
                }

                // Affiche l'erreur correspondante.
                ExceptionManager.ManageException(new Exception("Le moteur a renvoyé le code d'erreur suivant : " + process.ExitCode), LogLevel.Info);
                return $"{Path.GetFileName(ProjectFilePath)} - {string.Format(Localizer["CalculsDoubleRideaux.IntroMessageErreur", LocalizedGroup.Messages], process.ExitCode)}";
            }

            return string.Empty;
        }

        /// <summary>
        /// Vérifie l'intégrité du projet et si le calcul est possible.
        /// </summary>
        /// <param name="protection">Objet de protection.</param>
        /// <returns>Retourne une chaine vide si le calcul a réussi, un message d'erreur dans le cas contraire.</returns>
        private string CheckIfCalculPossible(Hasp4KReaConnect protection)
        {
            // IsChecked is cleared to force a full integrity pass before every calculation, even
            // if nothing changed.
            IsChecked = false;
            CheckIntegrity();
            // The timestamp is set before Save so it is written into the project file.
            LastCalculation = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Save sets IsModified to false, which does not clear results. An empty
            // ProjectFilePath makes Save return false, and the example check below then rejects
            // the calculation.
            Save();

            // On vérifie les licenses pour le double rideau
            if (!protection.IsLoggedInDoubleRideau && ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                if (!protection.TryLogInDoubleRideau())
                {
                    return Localizer["MainForm.NoDoubleLicence", LocalizedGroup.Messages];
                }
            }

            // Vérifications communes
            if (HasError)
            {
                return $"{Path.GetFileName(ProjectFilePath)} - {Localizer["MainForm.CalculImpossibleErreur", LocalizedGroup.Erreurs]}";
            }

            // A project without a file path is treated as an example and cannot be calculated,
            // because the calculation and result files are derived from this path.
            if (ProjectFilePath == string.Empty)
            {
                return Localizer["MainForm.CalculImpossibleExemple", LocalizedGroup.Erreurs];
            }

            if (!CheckSoilPhaseInitial())
            {
                return Localizer["CommonErrors.NiveauSolInitial", LocalizedGroup.Erreurs];
            }

            if (!CheckWaterPhaseInitial())
            {
                return Localizer["CommonErrors.WaterInitial", LocalizedGroup.Erreurs];
            }

            // At least one phase besides the initial phase is needed.
            if (PhasesCount <= 1)
            {
                return Localizer["CommonErrors.PhaseManquante", LocalizedGroup.Erreurs];
            }
            return string.Empty;
        }

        /// <summary>
        /// Sauvegarde les résultats temporaires dans un dossier spécifié.
        /// </summary>
        /// <param name="targetPath">Chemin dans lequel les résultats seront sauvegardés.</param>
        private void SaveTmpResultsToDirectory(string targetPath)
        {
            // files and filepaths are parallel lists: entry i of files is copied under name i of
            // filepaths. Both lists must keep the same length and order.
            var files = new List<string> { "file.ok011", "file.ok015", "file.ok062", "file.ok065", "file.ok072", "file.ok082", "file.ok061", "file.okz01", "file_comb.txt" };

            var filepaths = new List<string>
            {
                "01-KR_ELS_Wall.txt", "02-KR_ELS_Reactions.txt", "03-KR_ELU_MISS_Wall.txt", "04-KR_ELU_Reactions.txt",
                "05-KR_ELU_MEL_F_Wall.txt", "06-KR_ELU_MEL_D_Wall.txt", "07-KR_ELU_MISS_Synthesis.txt", "08-KR-KRANZ-Results.txt",
                "09-KR-Phase_And_Combinations.txt"
            };

            var tmpDecimalFolder = Tools.GetCalculationDirectoryPath(ProjectFilePath);

            // A backslash is appended so the exported names can be concatenated directly.
            targetPath += @"\";

            for (var i = 0; i < files.Count; i++)
            {
                var file = files[i];
                var savedFilePath = filepaths[i];

                // Engine outputs that are missing are skipped. The two post-processing steps below
                // also do nothing when their file is absent.
                if (File.Exists(tmpDecimalFolder + file))
                {
                    File.Copy(tmpDecimalFolder + file, targetPath + savedFilePath, true);
                }
            }

            var file_09_phases = targetPath + "09-KR-Phase_And_Combinations.txt";
            UpdatePhaseFile09WithPhaseNames(file_09_phases);

            var file_02_anchors = targetPath + "02-KR_ELS_Reactions.txt";
            UpdatePhaseFile02WithAnchorNames(file_02_anchors);

            try
            {
                var calculFolder = Tools.GetPIDCalculationPath();

                // Failures while deleting the temporary folder are ignored, so the export still
                // counts as done.
                Directory.Delete(calculFolder, true);
            }
            catch
            {
            }
            
        }

        private void UpdatePhaseFile02WithAnchorNames(string file_02_anchors)
        {
            // Le fichier est écrit IK_action1 $_iphase $_ianc1
            // on associe donc pour chaque ligne l'action avec le fichier

            if (File.Exists(file_02_anchors))
            {
                var lines_02_anchors = File.ReadAllLines(file_02_anchors);
                var listeActiveAnchors =new ProjectAnchorData(this);
                for (int i = 0; i< lines_02_anchors.Length; i++)
                {
                    // Fields are space-separated. Field 1 is the anchor type (1 to 7) and field 2
                    // is the 1-based index in that type's list. For example, "IK_action1 2 3" gets
                    // the name of the third buton appended.
                    var splittedLine = lines_02_anchors[i].Split(' ');
                    // first split C'est le numéro de type d'anchor
                    // second split C'est le numéro de l'anchor sur la phase en question
                    var numAnchorType = int.Parse(splittedLine[1]); 
                    var numAnchor = int.Parse(splittedLine[2]);
                    // Unknown anchor types keep this placeholder as the name.
                    var anchorName = "ERR!!!";
                    switch (numAnchorType)
                    {
                        case 1: // tirant
                            anchorName = listeActiveAnchors.listeTirant[numAnchor - 1].GetNameForExport<ActionTirant>(); 
                            break;
                        case 2: // buton
                            anchorName = listeActiveAnchors.listeButon[numAnchor - 1].GetNameForExport<ActionButon>();
                            break;
                        case 3: // Lierne
                            anchorName = listeActiveAnchors.listeLierne[numAnchor - 1].GetNameForExport<ActionLierne>();
                            break;
                        case 4: // Ancrage Liaison
                            anchorName = listeActiveAnchors.listeLiaison[numAnchor - 1].GetNameForExport<ActionAncrageLiaison>();
                            break;
                        case 5: // Encastrement
                            anchorName = listeActiveAnchors.listeEncastrement[numAnchor - 1].GetNameForExport<ActionEncastrement>();
                            break;
                        case 6: // BA
                            anchorName = listeActiveAnchors.listeAppuiSurfacique[numAnchor - 1].GetNameForExport<ActionAppuiSurfacique>();
                            break;
                        case 7: // Dalle
                            anchorName = listeActiveAnchors.listeDalle[numAnchor - 1].GetNameForExport<ActionDalle>();
                            break;
                    }
                    lines_02_anchors[i] = lines_02_anchors[i] + " " + anchorName;
                }
                File.WriteAllLines(file_02_anchors, lines_02_anchors);
            }
        }

        private void UpdatePhaseFile09WithPhaseNames(string file_09_phases)
        {
            if (File.Exists(file_09_phases))
            {
                var lines_09_phases = File.ReadAllLines(file_09_phases); // KR_phase 1 0 Phase1 exn grande Phase
                var phases = DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy();
                for (int i = 0; i < lines_09_phases.Length; i++)
                {
                    // Field 2 is the 0-based index in the branch-hierarchy order. For the sample
                    // line "KR_phase 1 0 ...", index 0 gives the initial phase's tab name.
                    var indexInList = int.Parse(lines_09_phases[i].Split(' ')[2]);
                    lines_09_phases[i] = lines_09_phases[i] + " " + phases[indexInList].NomPhasePourOnglet;
                }
                File.WriteAllLines(file_09_phases, lines_09_phases);
            }
        }

        private void SaveTmpResultsToZip(bool keepTempFile)
        {
            // Sauvegarde dans un zip de résultats
            // On conserve le nom mais on update l'extension
            var zipFileName = Tools.GetFilePathWithoutExtension(ProjectFilePath) + "." + Configuration.GetResultFileExtension(ProjectFilePath);
            var tmpFolder = Tools.GetCalculationDirectoryPath(ProjectFilePath);

            using (var zip = new ZipFile())
            {
                zip.CompressionLevel = Ionic.Zlib.CompressionLevel.BestSpeed;
                // File names that cannot be encoded in the default encoding are stored as Unicode.
                zip.AlternateEncoding = Encoding.Unicode;
                zip.AlternateEncodingUsage = ZipOption.AsNecessary;
                // The whole temporary calculation folder is archived, not only the exported files.
                zip.AddDirectory(tmpFolder);
                zip.Comment = "This file was created at " + DateTime.Now.ToString("G");
                zip.Save(zipFileName);
            }

            // On supprime les fichiers temporaires
            try
            {
                if (!keepTempFile)
                {
                    var calculFolder = Tools.GetPIDCalculationPath();

                    Directory.Delete(calculFolder, true);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Retourne le nom de fichier des résultats.
        /// </summary>
        /// <returns>Retourne le nom de fichier des résultats.</returns>
        public string GetResultFilePath()
        {
            return Tools.GetFilePathWithoutExtension(ProjectFilePath) + "." + Configuration.GetResultFileExtension(ProjectFilePath);
        }

        /// <summary>
        /// Change la nature de la phase selectionnée.
        /// </summary>
        public void SetPhaseNature(int selectedPhaseIndex, Phase.EnumNaturePhase naturePhase)
        {
            // The index is only checked against the upper bound. The change is mirrored on wall 2
            // in double-wall mode.
            if (selectedPhaseIndex < PhasesCount)
            {
                DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy()[selectedPhaseIndex].NaturePhase = naturePhase;

                if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                {
                    DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[selectedPhaseIndex].NaturePhase = naturePhase;
                }
            }
        }

        /// <summary>
        /// Passe une phase en console ou non
        /// </summary>
        /// <param name="selectedPhaseIndex">L'index de la phase à modifier.</param>
        /// <param name="ecran">L'écran sur lequel appliquer la modification.</param>
        /// <param name="estEnConsole">Booléen indiquant si la phase doit être en console.</param>
        public void SetPhaseEcranConsole(int selectedPhaseIndex, EnumEcran ecran, bool estEnConsole)
        {
            var phasage = ecran == EnumEcran.Ecran1 ? DonneesProjet1 : DonneesProjet2;

            // The console flag is per wall and is set only where the phase allows it. A missing
            // wall 2 is ignored.
            if (phasage != null && selectedPhaseIndex < PhasesCount && phasage.Phasage.GetPhasesOrderedByBranchHierarchy()[selectedPhaseIndex].CanSetEcranConsole)
            {
                phasage.Phasage.GetPhasesOrderedByBranchHierarchy()[selectedPhaseIndex].EcranConsole = estEnConsole;
            }
        }

        /// <summary>
        /// Passe une phase en dynamique ou non
        /// </summary>
        /// <param name="selectedPhaseIndex">L'index de la phase à modifier.</param>
        /// <param name="estDynamique">Booléen indiquant si la phase doit être en dynamique.</param>
        public void SetPhaseDynamique(int selectedPhaseIndex, bool estDynamique)
        {
            if (selectedPhaseIndex < PhasesCount)
            {
                DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy()[selectedPhaseIndex].EstDynamique = estDynamique;

                if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                {
                    DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[selectedPhaseIndex].EstDynamique = estDynamique;
                }
            }
        }

        /// <summary>
        /// Passe une phase en accidentelle ou non
        /// </summary>
        /// <param name="selectedPhaseIndex">L'index de la phase à modifier.</param>
        /// <param name="isAccidental">Booléen indiquant si la phase doit être en accidentelle.</param>
        public void SetPhaseAccidental(int selectedPhaseIndex, bool isAccidental)
        {
            if (selectedPhaseIndex < PhasesCount)
            {
                DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy()[selectedPhaseIndex].IsAccidental = isAccidental;

                if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                {
                    DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[selectedPhaseIndex].IsAccidental = isAccidental;
                }
            }
        }

        /// <summary>
        /// Réalise la connexion entre les actions des phasages du projet suite au chargement d'un .MOD.
        /// </summary>
        public void UpdateReferencesAfterProjectLoad()
        {
            // Connexion entre la base de donnée des combinaisons de charge et le projet.
            if (ProjectOptions.CombinaisonsDeCharges != null && !ProjectOptions.CombinaisonsDeCharges.CheckAndRestoreReferences())
                ProjectOptions.CombinaisonsDeCharges = null;

            // Connexion entre les phasages du projet et les actions.
            if (_donneesProjet1 != null)
            {
                _donneesProjet1.UpdateReferencesAfterProjectLoad();
            }

            if (_donneesProjet2 != null)
            {
                _donneesProjet2.UpdateReferencesAfterProjectLoad();
                // Deduplication runs only after wall 2 has rebuilt its references, because it
                // looks up actions by GUID in wall-2 phases.
                RemoveActionsDoublonsBetweenEcran1Ecran2();
                CheckMissingDynamicPhases();
            }

            UpdateBranchInfos();
        }

        /// <summary>
        /// Vérifie s'il manque des phases dynamiques sur un écran
        /// </summary>
        private void CheckMissingDynamicPhases()
        {
            if (DonneesProjet2 == null)
            {
                return;
            }

            // Starts at 1 because the initial phase is skipped. The dynamic flag becomes the union
            // over both walls: a phase dynamic on either wall becomes dynamic on both.
            for (int i = 1; i < PhasesCount; i++)
            {
                if (DonneesProjet1.Phasage.Phases[i].EstDynamique && !DonneesProjet2.Phasage.Phases[i].EstDynamique)
                {
                    DonneesProjet2.Phasage.Phases[i].EstDynamique = true;
                }

                if (!DonneesProjet1.Phasage.Phases[i].EstDynamique && DonneesProjet2.Phasage.Phases[i].EstDynamique)
                {
                    DonneesProjet1.Phasage.Phases[i].EstDynamique = true;
                }
            }
        }

        /// <summary>
        ///     Sauvegarde le projet en cours
        /// </summary>
        public override bool Save()
        {
            // Without a file path nothing is saved and false is returned.
            return string.IsNullOrEmpty(ProjectFilePath) ? false : Save(ProjectFilePath);
        }

        /// <summary>
        ///     Inverse les ancrages des deux parois d'un projet à double paroi.
        ///     Ne fait rien si projet à simple paroi.
        /// </summary>
        public void InverseModele()
        {
            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                // Liaison sides are inverted before the walls are swapped, while these actions are
                // still reached through wall 1.
                foreach (ActionAncrageLiaison actionAncrageLiaison in DonneesProjet1.Phasage.GetAllActionsOfType(EnumActions.AncrageLiaison, false))
                {
                    actionAncrageLiaison.InverseCotes();
                }

                // The walls are swapped and both then invert their actions. A single-wall project
                // only inverts wall 1.
                var projectTemp = DonneesProjet1;
                {
                    var projectTemp2 = DonneesProjet2;
                    DonneesProjet2 = projectTemp;
                    DonneesProjet1 = projectTemp2;
                    DonneesProjet2.InverseActions();
                }
            }
            // This also runs for single-wall projects and, after a swap, for the new wall 1.
            DonneesProjet1.InverseActions();
        }

        /// <summary>
        ///     Détermine le caractère sous le niveau d'eau initial des lignes connecté
        /// </summary>
        private bool CheckWaterPhaseInitial()
        {
            var allEValue = DonneesProjet1.CheckWaterPhaseInitial();
            if (allEValue && ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                allEValue = DonneesProjet2.CheckWaterPhaseInitial();
            }
            return allEValue;
        }

        /// <summary>
        ///     Détermine le caractère sous le niveau du sol initial des lignes connecté
        /// </summary>
        private bool CheckSoilPhaseInitial()
        {
            var allEValue = DonneesProjet1.CheckSoilPhaseInitial();
            if (allEValue && ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                allEValue = DonneesProjet2.CheckSoilPhaseInitial();
            }
            return allEValue;
        }

        /// <summary>
        /// Sauvegarde le projet dans le chemin spécifié.
        /// </summary>
        /// <param name="filePath">Chemin du fichier dans lequel le projet sera enregistré</param>
        public void SaveCopyAs(string filePath)
        {
            // Saves a copy without changing ProjectFilePath or IsModified.
            if (!string.IsNullOrEmpty(filePath))
            {
                _projectCodec.Save(this, filePath);
            }
        }

        /// <summary>
        ///     Sauvegarde le projet dans le chemin spécifié.
        /// </summary>
        /// <param name="iStrFilePath">Chemin du fichier dans lequel le projet sera enregistré</param>
        protected override bool Save(string iStrFilePath)
        {
            var dt_h = DateTime.Now;
            bool ret_val;

            try
            {
                // Sérialisation de la classe
                _projectCodec.Save(this, iStrFilePath);

                // Marque le projet comme sauvegardé.
                IsModified = false;
                ret_val = true;

                Logger.Instance?.Log(LogLevel.Info, "Projet sauvegardé : " + iStrFilePath);
            }
            catch (Exception ex)
            {
                Logger.Instance?.Log(LogLevel.Warning, "Echec de sauvegarde du projet : " + iStrFilePath);
                ExceptionManager.ManageException(ex, LogLevel.ERROR);
                ret_val = false;
            }
            // The save duration is logged whether the save succeeded or failed.
            var dt_diff = DateTime.Now  - dt_h;
            Logger.Instance?.Log(LogLevel.Info, "Durée sauvegarde : " + dt_diff.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));
            return ret_val;
        }

        /// <summary>
        /// Vérifie l'intégrité du projet quant à l'ajout ou la suppression d'une action.
        /// </summary>
        /// <param name="action">Action à vérifier.</param>
        /// <param name="isAddingAction">Boolérn indiquant si l'action doit être ajoutée ou supprimée.</param>
        /// <param name="errorMessage">Paramètre de sortie, message d'erreur bloquant renvoyé par la méthode.</param>
        /// <returns>Booléen indiquant si l'on peut procéder à l'action.</returns>
        public bool CheckProjectIntegrityOnAction(KReaAction action, bool isAddingAction, Func<string, bool> confirmCascadeActionDesactivable, out string errorMessage)
        {
            errorMessage = string.Empty;

            if (isAddingAction)
            {
                //---------------------------------------------------------
                //Validation à l'ajout d'une action
                //---------------------------------------------------------
                switch (action.TypeAction)
                {
                    case EnumActions.SurchargeCaquot:
                        //RAS
                        break;

                    case EnumActions.PousseeReduite:
                        //RAS
                        break;

                    case EnumActions.PressionMaximale:
                        //RAS
                        break;

                    case EnumActions.GradientHydraulique:
                        //RAS
                        break;

                    case EnumActions.ModificationFacteurBetaD:
                        //RAS
                        break;

                    case EnumActions.AncrageLiaison:
                    case EnumActions.Dalle:
                        if (action.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                            DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[SelectedPhaseIndex].Actions.Add(action);
                        break;

                    case EnumActions.PoseBlindage:
                        // Laying shoring needs a reduced-thrust action in the initial phase.
                        // Otherwise the error key is returned and the action is not added.
                        if (!action.ParentPhase.ParentPhasage.InitialPhase.ExisteAction(EnumActions.PousseeReduite))
                        {
                            errorMessage = "MainForm.AddPoseBlindageActionMissPousseeReduite";
                        }

                        break;

                    default:
                        //RAS
                        break;
                }

                return string.IsNullOrEmpty(errorMessage);
            }

            // Removing a deactivate-only action that is deactivated or modified elsewhere also
            // removes every deactivating action that targets it, after confirmation.
            if (action is ActionDesactivable desacActivablAction && desacActivablAction.TypeActivation == EnumActiverDesactiver.Desactiver && action.ParentPhase.ParentPhasage.CheckIfActionIsDesactiveOrModify(action))
            {


                var actionsToDelete = action.ParentPhase.ParentPhasage.Phases.SelectMany(itemPhase => itemPhase.Actions)
                    .Where(item => item is ActionDesactivable).Cast<ActionDesactivable>()
                    .Where(n => n.ActionCible?.TypeAction == action.TypeAction && n.ActionCible?.NumeroAction == action.NumeroAction).ToArray();

                // List des phase concernées par ces actions multiple.
                var orderedPhasesList = actionsToDelete.Select(item => item.ParentPhase.IndexInOrderedPhaseList).ToList();
                var phaseString = string.Join(" ; ", orderedPhasesList);

                // Demande de confirmation
                var messageDesactivation = string.Format(Localizer["MainForm.RemoveActionDesactivableDesactivee", LocalizedGroup.Erreurs], $"{action.GetLocalizedActionName()} n° {action.NumeroAction}", phaseString);
                // If the user declines, nothing is removed and false is returned, which stops the
                // caller.
                if (!confirmCascadeActionDesactivable(messageDesactivation))
                {
                    return false;
                }

                // Suppression des actions...
                foreach (var item in actionsToDelete)
                {
                    item.ParentPhase.Actions.Remove(item);
                }

                return true;
            }

            //---------------------------------------------------------
            //Validation à la suppression d'une action
            //---------------------------------------------------------
            if (string.IsNullOrEmpty(errorMessage))
            {
                // ...puis on supprime la/les actions...
                switch (action.TypeAction)
                {
                    // Suppression des actions ayant leurs doublons
                    case EnumActions.AncrageLiaison:
                    case EnumActions.Dalle:
                        if (action.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                            DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[SelectedPhaseIndex].Actions.Remove(action);
                        break;
                }
            }

            return string.IsNullOrEmpty(errorMessage);
        }

        public void UpdateProjectForIntegrity()
        {
            DonneesProjet1.Phasage.UpdateActionsAutomatiques();

            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                DonneesProjet2.Phasage.UpdateActionsAutomatiques();
            }
        }

        /// <summary>
        /// Cette méthode va détecter les actions repliquées sur l'écran 2 par rapport à l'écran 1 et géré l'intégrité du projet
        /// </summary>
        public void RemoveActionsDoublonsBetweenEcran1Ecran2()
        {
            if (DonneesProjet2 == null)
            {
                return;
            }

            foreach (var phase in DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy())
            {
                foreach (var action in phase.Actions)
                {
                    var phase2 = GetSamePhaseOnWall(EnumEcran.Ecran2, phase);
                    var index = phase2.GetActionIndexByGUID(action.Identifiant);
                    // The wall-2 copy found by GUID is replaced by the wall-1 instance, so both
                    // walls share one object after loading. Later add, remove and move operations
                    // rely on this.
                    if (index != -1)
                        phase2.Actions[index] = action;
                }
            }
        }

        public void Transpose(double refValue)
        {
            DonneesProjet1.Transpose(refValue);
            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                // Liaison and dalle instances are shared with wall 2 and are transposed from wall
                // 1's side.
                foreach (var item in DonneesProjet1.Phasage.GetAllActionsOfType(EnumActions.AncrageLiaison, false))
                {
                    item.Transpose(refValue);
                }
                foreach (var item in DonneesProjet1.Phasage.GetAllActionsOfType(EnumActions.Dalle, false))
                {
                    item.Transpose(refValue);
                }
                DonneesProjet2.Transpose(refValue);
            }
            // Transposition switches between elevations and depths. IsModified then clears all
            // results, because they refer to the old convention.
            ProjectOptions.TypeProjetCotesProfondeurs =
                ProjectOptions.TypeProjetCotesProfondeurs ==
                EnumTypeProjetCotesProfondeurs.Cotes
                    ? EnumTypeProjetCotesProfondeurs.Profondeurs
                    : EnumTypeProjetCotesProfondeurs.Cotes;
            IsModified = true;
        }

        public bool Point1EstEnDessousDePoint2(Data Point1, Data Point2)
        {
            // In depth mode a larger value is lower: depth 5 is below depth 2. In elevation mode,
            // 5 is above 2.
            if (ProjectOptions.TypeProjetCotesProfondeurs == EnumTypeProjetCotesProfondeurs.Profondeurs)
            {
                return Point1.Value > Point2.Value;
            }
            return Point1.Value < Point2.Value;
        }

        public bool Point1EstAuDessusDePoint2(Data Point1, Data Point2)
        {
            if (ProjectOptions.TypeProjetCotesProfondeurs == EnumTypeProjetCotesProfondeurs.Profondeurs)
            {
                return Point1.Value < Point2.Value;
            }
            return Point1.Value > Point2.Value;
        }

        public bool Point1EstEnDessousOuMemeNiveauQuePoint2(Data Point1, Data Point2)
        {
            var typeProjetCotesProfondeurs = ProjectOptions.TypeProjetCotesProfondeurs;
            // Values closer than 1e-6 count as the same level.
            if (Math.Abs(Point1.Value - Point2.Value) < 0.000001)
            {
                return true;
            }
            if (typeProjetCotesProfondeurs == EnumTypeProjetCotesProfondeurs.Profondeurs)
            {
                return Point1.Value > Point2.Value;
            }
            return Point1.Value < Point2.Value;
        }

        public bool Point1EstAuDessusOuMemeNiveauQuePoint2(Data Point1, Data Point2)
        {
            var typeProjetCotesProfondeurs = ProjectOptions.TypeProjetCotesProfondeurs;
            // Values closer than 1e-6 count as the same level, with the same sign convention as
            // above.
            if (Math.Abs(Point1.Value - Point2.Value) < 0.000001)
            {
                return true;
            }
            if (typeProjetCotesProfondeurs == EnumTypeProjetCotesProfondeurs.Profondeurs)
            {
                return Point1.Value < Point2.Value;
            }
            return Point1.Value > Point2.Value;
        }

        /// <summary>
        /// Insère une phase avant la phase spécifiée.
        /// </summary>
        /// <param name="beforePhase">Phase devant être suivie de la phase qui sera insérée.</param>
        /// <param name="selectInsertedPhase">Si vrai, la phase insérée sera sélectionnée.</param>
        public Phase InsertPhaseBeforePhase(Phase beforePhase, bool selectInsertedPhase)
        {
            var phasage = DonneesProjet1.Phasage;
            var atPhase = beforePhase.PreviousPhase;

            // The initial phase has no parent, so nothing can be inserted before it and null is
            // returned.
            if (atPhase == null)
                return null;

            // Index de la phase avant l'insertion.
            var index = phasage.GetPhasesOrderedByBranchHierarchy().IndexOf(beforePhase);

            // Ajout et déplacement de la phase dans la liste
            var insertedPhase = AddNewPhase(atPhase, false);
            // At the phase limit nothing was added, and nothing may be moved.
            if (insertedPhase == null)
                return null;
            // AddNewPhase appends to the end, and the move then brings the new phase to the former
            // index of beforePhase.
            MovePhaseFromTo(PhasesCount - 1, index);

            // Ajout de la liaison avec la phase inserée
            beforePhase.PreviousPhaseID = insertedPhase.Identifiant;

            UpdateBranchInfos();

            if (selectInsertedPhase)
            {
                SelectedPhaseIndex = phasage.GetPhasesOrderedByBranchHierarchy().IndexOf(insertedPhase);
            }

            return insertedPhase;
        }

        /// <summary>
        /// Insère une phase après la phase spécifiée.
        /// </summary>
        /// <param name="afterPhase">Phase devant précéder la phase qui sera insérée.</param>
        /// <param name="selectInsertedPhase">Si vrai, la phase insérée sera sélectionnée.</param>
        public Phase InsertPhaseAfterPhase(Phase afterPhase, bool selectInsertedPhase)
        {
            var phasage = DonneesProjet1.Phasage;

            var index = phasage.GetPhasesOrderedByBranchHierarchy().IndexOf(afterPhase) + 1;

            // Liste des enfants de la phase avant l'insertion.
            var oldListofChildren = afterPhase.GetChildren(true);

            // Ajout et déplacement de la phase dans la liste
            Phase insertedPhase = AddNewPhase(afterPhase, false);
            // At the phase limit nothing was added, and nothing may be moved.
            if (insertedPhase == null)
                return null;
            MovePhaseFromTo(PhasesCount - 1, index);

            // Mise à jour des liaisons entre les phases.
            oldListofChildren.ForEach(child =>
            {
                // The former children of afterPhase now hang under the inserted phase.
                child.PreviousPhaseID = insertedPhase.Identifiant;
            });

            UpdateBranchInfos();

            if (selectInsertedPhase)
            {
                SelectedPhaseIndex = phasage.GetPhasesOrderedByBranchHierarchy().IndexOf(insertedPhase);
            }

            return insertedPhase;
        }

        internal bool CheckNiveau(Data niveau, out string errorMessage)
        {
            errorMessage = string.Empty;

            // Negative levels are rejected only in depth mode. Void levels are always accepted.
            if (ProjectOptions.TypeProjetCotesProfondeurs == EnumTypeProjetCotesProfondeurs.Profondeurs)
            {
                if (!niveau.IsVoid && niveau.Value < 0)
                {
                    errorMessage = "CommonErrors.NiveauNegatifProjetProfondeur";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Retourne la phase de même index sur l'écran spécifié.
        /// </summary>
        internal Phase GetSamePhaseOnWall(EnumEcran wall, Phase phase)
        {
            // Phases are matched across walls by raw list index, not by hierarchy order, which
            // relies on both walls keeping parallel lists.
            var indexPhase = phase.ParentPhasage.Phases.IndexOf(phase);
            var projet = wall == EnumEcran.Ecran1 ? DonneesProjet1 : DonneesProjet2;
            var phaseResult = projet.Phasage.Phases[indexPhase];

            return phaseResult;
        }

        #endregion Public Methods

        #region Public Enums

        public enum EnumEcran
        {
            Ecran1,
            Ecran2
        }

        #endregion Public Enums

        #region Public Static Properties

        /// <summary>
        ///     Retourne ou défini le projet actuellement actif dans le logiciel
        /// </summary>
        public static Project ActiveProject { get; set; }

        #endregion Public Static Properties



        #region Public Properties

        /// <summary>
        /// Retourne ou défini le localiser côté QuaviFen.
        /// </summary>
        public static ILocalizer Localizer { get; set; } = new DesignerLocalizer();

        public bool Converge { get; set; } = true;

        public bool SpecialAMRetainConvergenceMessage { get; set; }

        /// <summary>
        /// 0 when wall 1, its phasage or its phase list is missing.
        /// </summary>
        public int PhasesCount => DonneesProjet1?.Phasage?.Phases?.Count ?? 0;
        #endregion Public Properties

        public string GetPhaseStringFromIndex(int indexInOrderedPhaseList)
        {
            return DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy()[indexInOrderedPhaseList].NomPhasePourOnglet;
        }

        public Tuple<KReaAction, string> AddActionInSelectedPhase(EnumActions actionType, Func<string, bool> confirmCascadeActionDesactivable)
        {
            var selectedPhase = DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy()[SelectedPhaseIndex];
            var action = ActionFactory.CreateAction(actionType, selectedPhase);

            var errorMessage = string.Empty;
            string displayErrorMessage;
            if (!CheckProjectIntegrityOnAction(action, true, confirmCascadeActionDesactivable, out displayErrorMessage) && !string.IsNullOrEmpty(displayErrorMessage))
            {
                errorMessage = Project.Localizer[displayErrorMessage, LocalizedGroup.Erreurs];
                action = null;
            }

            // Pour AMRetain, lors de l'ajout d'une phase de remblai, de pompage ou de reprise d'un stross, si une stross est appliqué auparvant,
            // on l'ajoute automatiquement avec la même valeur. Ceci simule un comportement similaire à cMur.
            if (Configuration.ProgramName == Configuration.EnumProgram.AMRetain)
            {
                // Under AMRetain, water excavation or backfill repeats the latest earlier Caquot
                // phasing surcharge with the same value, marked as automatic.
                if (actionType == EnumActions.ExcavationEau || actionType == EnumActions.Remblaiement)
                {
                    var AComparer = selectedPhase.ParentPhasage.GetDerniereAction(EnumActions.SurchargeCaquotPhasage, action.CoteApplication, selectedPhase, null);
                    if (AComparer != null && AComparer.ParentPhase.IndexInOrderedPhaseList < selectedPhase.IndexInOrderedPhaseList)
                    {
                        var newAction = (ActionSurchargeCaquotPhasage)ActionFactory.CreateAction(EnumActions.SurchargeCaquotPhasage, selectedPhase);
                        newAction.ValeurSurcharge.CopyFrom(((ActionSurchargeCaquotPhasage)AComparer).ValeurSurcharge);
                        newAction.IsAutomaticallyGenerated = true;
                        selectedPhase.Actions.Add(newAction);
                    }
                }
            }

            if (action != null)
            {
                selectedPhase.Actions.Add(action);

                // S'il y avait des doublons, on les réinitialisent
                this.UpdateProjectForIntegrity();
            }

            return new Tuple<KReaAction, string>(action, errorMessage);
        }


        /// <summary>
        /// Classe permettant la localisation du côté de QuaviFen. Utilisée en mode designer.
        /// </summary>
        class DesignerLocalizer : ILocalizer
        {
            /// <summary>
            /// Returns the key itself, so messages show their codes when no real localizer is set.
            /// </summary>
            public string this[string code, LocalizedGroup group] => code;
        }
    }
}
