using QuaviFen.Actions;
using QuaviFen.Assistants.Paroi;
using QuaviFen.ConvertibleData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace QuaviFen.DonneesInitiales
{
    /// <summary>
    /// Classe stockant les données concernant la géométrie de l'écran.
    /// Envoie les événements suivants :
    ///     Updated : événement envoyé à chaque fois que les données sont mise à jour.
    ///     ShallUnsubscribe : Ceci est un événement envoyé aux abonnés d'une classe lorsqu'elle meurt afin qu'ils ne se re-abonnent pas.
    ///     SaveTo : événement envoyé à chaque fois qu'il y a une demande de sauvegarde.
    /// </summary>
    public class ProprietesEcran : IEventSource<ProprietesEcran>, ITransposable, QuaviFen.Actions.IValidatableModel
    {

        private List<SectionEcran> _Sections;

        #region Variable modification facteur beta D

        private bool _AppliquerModificationFacteurBetaD;

        #endregion

        #region Access pointeur sur donneesProjet

        [XmlIgnore]
        public DonneesProjet ParentDonneesProjet { get; internal set; }

        #endregion

        #region Public properties

        /// <summary>
        /// Côte pied de l'écran.
        /// </summary>
        public Data CotePiedEcran { get; set; }

        /// <summary>
        /// Côte tête de l'écran.
        /// </summary>
        public Data CoteTeteEcran { get; set; }

        /// <summary>
        /// Indique si l'écran est en forme cylindrique (non=false, oui=true)
        /// </summary>
        public bool EnceinteCylindrique { get; set; }

        /// <summary>
        /// liste des sections d'écran.
        /// avec mise à jour automatique des numéros de sections à chaque fois que la propriété Section est sollicité en lecture.
        /// </summary>
        public List<SectionEcran> Sections
        {
            get
            {
                // Reading Sections re-sorts the list by level, top first, and renumbers it from 1,
                // so every read needs ParentDonneesProjet and its ParentProject set. Code that
                // keeps an index across a read may find a different section there.
                _Sections.Sort((a, b) => SectionEcran.CompareSectionsByCote(ParentDonneesProjet.ParentProject, a, b));
                int num = 1;
                foreach (SectionEcran item in _Sections)
                {
                    item.Numero = num;
                    num++;
                }
                return _Sections;
            }

            set
            {
                _Sections = value;
            }
        }

        /// <summary>
        /// Indique s'il faut appliquer une modification du coefficient beta d
        /// Il n'est possible d'appliquer la modification que si l'option est activée ET si une pile est sélectionnée
        /// </summary>
        public bool AppliquerModificationFacteurBetaD
        {
            get
            {
                // The stored flag counts only when the first section has a sheet pile assistant
                // that allows the beta D change, so setting true can still read back false.
                return (_AppliquerModificationFacteurBetaD && _Sections.Count > 0 && _Sections[0].AssistantParoi.AssistantParoiRideauPalplanche != null && _Sections[0].AssistantParoi.AssistantParoiRideauPalplanche.IsModificationBetaDAllowed);
            }

            set
            {
                _AppliquerModificationFacteurBetaD = value;
            }
        }

        /// <summary>
        /// Coefficient beta d pour le calcul de fiche
        /// </summary>
        public Data BetaD { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructeur ProprietesEcran.
        /// </summary>
        public ProprietesEcran()
        {
            CoteTeteEcran = new Data("zt", EnumDataType.DistanceCote, false);
            CotePiedEcran = new Data("zf", EnumDataType.DistanceCote, false);

            this.EnceinteCylindrique = false;
            this._AppliquerModificationFacteurBetaD = false;

            this.BetaD = new Data("BetaD", EnumDataType.SansUnite, false);
            this.Sections = new List<SectionEcran>();
        }

        #endregion

        #region ITransposable methods
        /// <summary>
        /// Transposition du Data de la côte tete ecran et de toutes les sections vers une précision donnée.
        /// </summary>
        public void Transpose(double refValue)
        {
            CoteTeteEcran.Transpose(refValue);
            foreach (SectionEcran section in Sections)
            {
                section.Transpose(refValue);
            }
        }

        #endregion

        #region Methodes

        /// <summary>
        /// Methode permettant de créer une copie de l'objet à partir d'un autre objet du même type.
        /// </summary>
        /// <param name="source">Objet du même type à recopier</param>
        public void CopyFrom(ProprietesEcran source)
        {
            this.ParentDonneesProjet = source.ParentDonneesProjet;
            this.CoteTeteEcran.CopyFrom(source.CoteTeteEcran);
            this.EnceinteCylindrique = source.EnceinteCylindrique;
            // This copies the effective getter value, not the stored flag, so a copy made when no
            // pile is selected loses an enabled option.
            this.AppliquerModificationFacteurBetaD = source.AppliquerModificationFacteurBetaD;
            this.BetaD.CopyFrom(source.BetaD);

            // Clear and Add act on the sorted list the getter returns, and each source section is
            // copied so that phase effects applied to the copy leave the project data untouched.
            this.Sections.Clear();
            foreach (SectionEcran sec in source.Sections)
            {
                this.Sections.Add(new SectionEcran(sec));
            }
        }

        /// <summary>
        /// Every check runs even after an earlier one fails, so that each invalid field gets its
        /// own error message. A well-formed value replaces the raw input.
        /// </summary>
        private bool CheckIntegrity(Project project, bool isPelviren)
        {
            bool finalResult = true;

            //Vérification que la liste des sections n'est pas vide
            finalResult = finalResult && this.Sections.Count > 0;

            //Vérification de la validité de chaque section
            foreach (SectionEcran secI in this.Sections)
            {
                finalResult = finalResult && secI.CheckIntegrity(project);
            }

            //Vérification que la côte de tête se situe au dessus de la première section
            Data dataCotes = DataHelper.CheckDataFormat(this.CoteTeteEcran);
            if (!DataHelper.IsNullOrVoid(dataCotes))
            {
                this.CoteTeteEcran.CopyFrom(dataCotes);

                // The head must not lie below the first, highest section. With no sections the
                // head is also reported, beside the empty-list failure already recorded.
                if (this.Sections.Count == 0 || project.Point1EstEnDessousDePoint2(dataCotes, this.Sections[0].CoteSection))
                {
                    string headerMsg = string.Empty;

                    if (isPelviren)
                    {
                        headerMsg = "DefinitionEcranForm.CoteTeteEcranPelviRen";
                    }
                    else
                    {
                        headerMsg = "DefinitionEcranForm.CoteTeteEcran";
                    }

                    this.CoteTeteEcran.ErrorMessages.Add(headerMsg);
                    finalResult = false;
                }
            }
            else
            {
                finalResult = false;
            }

            if (isPelviren)
            {
                // PelviRen needs a pile chosen on the first section, and the error is attached to
                // that section's level.
                if (this.Sections.Count > 0 && this.Sections[0].AssistantParoi.AssistantParoiRideauPalplanche == null)
                {
                    this.Sections[0].CoteSection.ErrorMessages.Add("DefinitionEcranForm.NoPileSelected");
                    finalResult = false;
                }

                dataCotes = DataHelper.CheckDataFormat(this.BetaD);
                if (!DataHelper.IsNullOrVoid(dataCotes))
                {
                    this.BetaD.CopyFrom(dataCotes);
                }
                else
                {
                    finalResult = false;
                }
            }

            return finalResult;
        }

        /// <summary>
        /// Retourne la côte de la dernière section.
        /// Si il n'y a pas de section, une côte sans valeur est renvoyée.
        /// </summary>
        /// <returns>La côte de la dernière section.</returns>
        public Data GetNiveauPiedEcran()
        {
            if (this.Sections.Count > 0)
            {
                // The last section after sorting is the lowest, so its level is the toe. The
                // result is a new Data, not the stored CotePiedEcran.
                return new Data("zf", this.Sections[this.Sections.Count - 1].CoteSection.Value, EnumDataType.DistanceCote, false);
            }
            else
            {
                return new Data("zf", EnumDataType.DistanceCote, false);
            }
        }

        /// <summary>
        /// Retourne la côte du bas de l'écran en incluant les modifications dues aux approfondissements du fouillage.
        /// </summary>
        public Data GetBottomWallValueIncludingApprofondissement(Phase phase, ActionRehausseEcran ignoreAction = null)
        {
            Data retVal = new Data("z", EnumDataType.DistanceCote, false);
            // The project's screen is copied and the phases up to and including this one are
            // replayed on the copy, so the stored geometry is never changed.
            ProprietesEcran proprieteEcranAtPhase = new ProprietesEcran();
            proprieteEcranAtPhase.CopyFrom(phase.ParentPhasage.ParentDonneesProjet.ProprietesEcran);
            proprieteEcranAtPhase.AppliqueEffetsActionPhasage(phase, ignoreAction); //On applique également les actions de la phase courante
            if (proprieteEcranAtPhase.Sections.Count > 0)
            {
                retVal.Value = proprieteEcranAtPhase.Sections[proprieteEcranAtPhase.Sections.Count-1].CoteSection.Value;
            }
            return retVal;
        }

        /// <summary>
        /// Retourne la côte du haut de l'écran en incluant les modifications dues aux rehaussements.
        /// </summary>
        public Data GetTopWallValueIncludingRehausses(Phase atPhase, ActionRehausseEcran ignoreAction = null)
        {
            Data retVal = new Data("z", EnumDataType.DistanceCote, false);
            ProprietesEcran proprieteEcranAtPhase = new ProprietesEcran();
            proprieteEcranAtPhase.CopyFrom(atPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran);
            proprieteEcranAtPhase.AppliqueEffetsActionPhasage(atPhase, ignoreAction); //On applique également les actions de la phase courante

            retVal.Value = proprieteEcranAtPhase.CoteTeteEcran.Value;

            return retVal;
        }

        public List<ISectionEcran> GetListeSectionAtPhase(Phase phase, KReaAction excludeCurrentAction = null)
        {
            ProprietesEcran proprieteEcranAtPhase = new ProprietesEcran();
            proprieteEcranAtPhase.CopyFrom(phase.ParentPhasage.ParentDonneesProjet.ProprietesEcran);
            proprieteEcranAtPhase.AppliqueEffetsActionPhasage(phase, excludeCurrentAction); //On applique également les actions de la phase courante
            return proprieteEcranAtPhase.Sections.ToList<Actions.ISectionEcran>();
        }

        /// <summary>
        /// Divise les sections au niveau d'une côte.
        /// Aucun effet si la côte en paramètre se situe au dessus de la tete de l'écran ou endessous du niveau de pied de l'écran.
        /// </summary>
        /// <param name="CoteToInsert">Côte à laquelle il faut diviser les sections de l'écran.</param>
        private void DiviseSectionsAlaCote(Project project, Data CoteToInsert)
        {
            // Only a level strictly between the head and the toe splits anything. Equal to either
            // end, it does nothing.
            if (project.Point1EstEnDessousDePoint2(CoteToInsert, this.CoteTeteEcran) && project.Point1EstAuDessusDePoint2(CoteToInsert, GetNiveauPiedEcran()))
            {
                bool CoteToInsertInsertedAlready = false;
                for (int i = 0; !CoteToInsertInsertedAlready && i < this.Sections.Count; i++)
                {
                    // Working on a copy means an exact match sets the flag but changes nothing.
                    // The first section lying below the level gets a copy inserted above it,
                    // carrying the given level and the lower section's properties.
                    SectionEcran secI = new SectionEcran(this.Sections[i]);
                    if (secI.CoteSection.Value == CoteToInsert.Value)
                    {
                        CoteToInsertInsertedAlready = true;
                    }

                    if (project.Point1EstEnDessousDePoint2(secI.CoteSection, CoteToInsert))
                    {
                        CoteToInsertInsertedAlready = true;
                        secI.CoteSection.Value = CoteToInsert.Value;
                        this.Sections.Insert(i, secI);
                    }
                }
            }
        }

        /// <summary>
        /// Applique à l'instance courante les effets des actions des phases antérieures.
        /// ATTENTION : Il faut que l'instance sur laquelle cette méthode est invoquée comporte l'intégralité du phasage.
        /// </summary>
        /// <param name="aLaPhase">Phase à laquelle il faut appliquer les actions des phases antérieures.</param>
        private void AppliqueEffetsActionPhasage(Phase aLaPhase, KReaAction excludeCurrentAction = null)
        {
            // These lists hold the actions that apply up to aLaPhase, so an action on a parent
            // phase that is not in them halts the rest of that phase's actions.
            List<KReaAction> lstActAppliedForRigidity = aLaPhase.ParentPhasage.GetActionsFromInitialPhaseToPhase(EnumActions.ModificationRaideurEcran, aLaPhase, true);
            List<KReaAction> lstActAppliedForGeo = aLaPhase.ParentPhasage.GetActionsFromInitialPhaseToPhase(EnumActions.RehausseEcran, aLaPhase, true);

            foreach (Phase ph in aLaPhase.GetAllParentPhases())
            {
                foreach (KReaAction act in ph.Actions)
                {
                    // Actions are matched by Identifiant, so the action being edited is left out
                    // even when it comes from another instance.
                    if (excludeCurrentAction == null || !(excludeCurrentAction.Identifiant == act.Identifiant))
                    {
                        if (!act.HasError)
                        {
                            if (act.TypeAction == EnumActions.RehausseEcran)
                            {
                                if (lstActAppliedForGeo.Contains(act))
                                {

                                    AjouteEffetActionModificationStructure((ActionRehausseEcran)act);
                                }
                                else
                                {
                                    // This break leaves only the current phase's action loop.
                                    // Later parent phases are still processed.
                                    break;
                                }
                            }
                            else if (act.TypeAction == EnumActions.ModificationRaideurEcran)
                            {
                                if (lstActAppliedForRigidity.Contains(act))
                                {

                                    AjouteEffetActionModificationRaideur((ActionModificationRaideurEcran)act);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void AjouteEffetActionModificationStructure(ActionRehausseEcran actionRehausseEcran)
        {
            switch (actionRehausseEcran.TypeModif)
            {
                case (ActionRehausseEcran.EnumTypeModifGeometrieEcran.Rehausse):
                    {
                        SectionEcran secTemp = new SectionEcran();
                        secTemp.RigiditeCylindriqueSection = new Data(actionRehausseEcran.RigiditeCylindriqueSection);
                        secTemp.ProduitInertieSection = new Data(actionRehausseEcran.ProduitInertieSection);
                        secTemp.PoidsSurfaciqueSection = new Data(actionRehausseEcran.PoidsPropreSection);
                        secTemp.RayonSection = new Data(actionRehausseEcran.Rayon);
                        // Raising adds a new top section whose level is the old head, then lifts
                        // the head to the new level. The section's level marks its lower end.
                        secTemp.CoteSection = new Data(this.CoteTeteEcran);
                        this.CoteTeteEcran.Value = actionRehausseEcran.NiveauTeteSection.Value;
                        this._Sections.Insert(0, secTemp);
                    }
                    break;
                case (ActionRehausseEcran.EnumTypeModifGeometrieEcran.Desactivation):
                    {
                        // Splitting at both bounds first means whole sections lie between them, so
                        // RemoveAll takes out exactly the range strictly inside.
                        this.DiviseSectionsAlaCote(actionRehausseEcran.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject, actionRehausseEcran.NiveauTeteSection);
                        this.DiviseSectionsAlaCote(actionRehausseEcran.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject, actionRehausseEcran.NiveauBaseSection);
                        this._Sections.RemoveAll(n => (actionRehausseEcran.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Point1EstEnDessousDePoint2(n.CoteSection, actionRehausseEcran.NiveauTeteSection) && actionRehausseEcran.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Point1EstAuDessusDePoint2(n.CoteSection, actionRehausseEcran.NiveauBaseSection)));

                        SectionEcran sectionAdeplacer = this.Sections.Find(n => n.CoteSection.Value == actionRehausseEcran.NiveauBaseSection.Value);
                        if (sectionAdeplacer != null)
                        {
                            // Numero is still as the last read of Sections set it. A section at
                            // either end is removed, and for the first one the head takes its
                            // level; otherwise it stays with all properties at 0.
                            if (sectionAdeplacer.Numero == 1 || sectionAdeplacer.Numero == this._Sections.Count) //Première ou dernière section
                            {
                                if (sectionAdeplacer.Numero == 1)
                                {
                                    this.CoteTeteEcran.Value = sectionAdeplacer.CoteSection.Value;
                                }
                                this._Sections.Remove(sectionAdeplacer);
                            }
                            else
                            {
                                sectionAdeplacer.RayonSection.Value = 0;
                                sectionAdeplacer.ProduitInertieSection.Value = 0;
                                sectionAdeplacer.PoidsSurfaciqueSection.Value = 0;
                                sectionAdeplacer.RigiditeCylindriqueSection.Value = 0;
                                sectionAdeplacer.PoidsSurfaciqueSection.Value = 0;
                            }
                        }
                    }
                    break;
                case (ActionRehausseEcran.EnumTypeModifGeometrieEcran.Approfondissement):
                    {
                        SectionEcran secTemp = new SectionEcran();
                        secTemp.RigiditeCylindriqueSection = new Data(actionRehausseEcran.RigiditeCylindriqueSection);
                        secTemp.ProduitInertieSection = new Data(actionRehausseEcran.ProduitInertieSection);
                        secTemp.PoidsSurfaciqueSection = new Data(actionRehausseEcran.PoidsPropreSection);
                        secTemp.RayonSection = new Data(actionRehausseEcran.Rayon);
                        secTemp.CoteSection = new Data(actionRehausseEcran.NiveauBaseSection);
                        // Deepening appends at the bottom. Its level comes from NiveauBaseSection,
                        // and the next read of Sections sorts it into place.
                        this._Sections.Add(secTemp);
                    }
                    break;
                default:
                    break;
            }
        }

        private void AjouteEffetActionModificationRaideur(ActionModificationRaideurEcran actionModificationRaideurEcran)
        {
            if (actionModificationRaideurEcran.IsDeviationWizardActivated)
            {
                // With the deviation wizard, each sub-section from the wizard is applied as its
                // own range. All sub-sections share the new EI, while Rc, R, level and W come from
                // each one.
                foreach (var subSection in actionModificationRaideurEcran.AssistantParoi.AssistantParoiContinue.CalculSousSectionsDeviation(this.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    SectionEcran newSection = new SectionEcran()
                    {
                        ProduitInertieSection = { Value = actionModificationRaideurEcran.NouveauProduitInertie.Value },
                        RigiditeCylindriqueSection = { Value = subSection.Rc.Value },
                        RayonSection = { Value = subSection.R.Value },
                        CoteSection = { Value = subSection.zb.Value },
                        PoidsSurfaciqueSection = { Value = subSection.w.Value }
                    };

                    ApplySectionModification(newSection, subSection.zt, subSection.zb);
                }
            }
            else
            {
                SectionEcran newSection = new SectionEcran();
                newSection.RigiditeCylindriqueSection = new Data(actionModificationRaideurEcran.NouvelleRigiditeCylindrique);
                newSection.ProduitInertieSection = new Data(actionModificationRaideurEcran.NouveauProduitInertie);
                newSection.RayonSection = new Data(actionModificationRaideurEcran.NouveauRayon);
                newSection.CoteSection = new Data(actionModificationRaideurEcran.NiveauInferieur);
                newSection.PoidsSurfaciqueSection = new Data(actionModificationRaideurEcran.NouveauPoidsPropre);
                ApplySectionModification(newSection, actionModificationRaideurEcran.NiveauSuperieur, actionModificationRaideurEcran.NiveauInferieur);

            }            
        }

        private void ApplySectionModification(SectionEcran newSection, Data niveauSuperieur, Data niveauInferieur)
        {
            //S'il n'y a rien à appliquer, on sort
            if (!DataHelper.IsNullOrVoid(niveauInferieur) || !DataHelper.IsNullOrVoid(niveauSuperieur))
            {
                Data niveauToInsertInf = niveauInferieur;
                Data niveauToInsertSup = niveauSuperieur;

                bool NewSectionHasBeenInserted = false;
                int sectionIndex = 0;

                // A top that equals the head puts the new section first, and the loop then starts
                // after it and only trims the sections it covers.
                if (niveauToInsertSup.Value == this.CoteTeteEcran.Value)
                {
                    this._Sections.Insert(0, newSection);
                    sectionIndex++;
                    NewSectionHasBeenInserted = true;
                }

                Project project = this.ParentDonneesProjet.ParentProject;
                for (int i = sectionIndex; i < this._Sections.Count; i++)
                {
                    SectionEcran sectionI = this._Sections[i];

                    if (project.Point1EstEnDessousOuMemeNiveauQuePoint2(sectionI.CoteSection, niveauToInsertSup))
                    {
                        if (NewSectionHasBeenInserted)
                        {
                            // Once the new section is in, sections down to the lower level are
                            // removed, with i-- keeping the index on the next item. The first
                            // section below the lower level ends the range, and the new section's
                            // level becomes the lower level.
                            if (project.Point1EstAuDessusOuMemeNiveauQuePoint2(sectionI.CoteSection, niveauToInsertInf))
                            {
                                if (sectionI.CoteSection.Value == niveauToInsertInf.Value)
                                {
                                    newSection.CoteSection.Value = sectionI.CoteSection.Value;
                                }
                                this._Sections.Remove(sectionI);
                                i--;
                            }
                            else
                            {
                                newSection.CoteSection.Value = niveauToInsertInf.Value;
                                i = this._Sections.Count; //On sort de la boucle
                            }
                        }
                        else
                        {
                            // When the new section is not yet in, the section reaching below the
                            // lower level is split. A copy keeps its lower part, the original is
                            // cut at the top level, and the new section goes between the two.
                            SectionEcran newSectionTailEnDessous = null;
                            if (project.Point1EstEnDessousDePoint2(sectionI.CoteSection, niveauToInsertInf))
                            {
                                newSectionTailEnDessous = new SectionEcran(sectionI);
                            }
                            if (i < this._Sections.Count - 1)
                            {
                                if (newSectionTailEnDessous != null)
                                {
                                    this._Sections.Insert(i + 1, newSectionTailEnDessous);
                                }
                                sectionI.CoteSection.Value = niveauToInsertSup.Value;
                                i++;
                                this._Sections.Insert(i, newSection);
                            }
                            else
                            {
                                // For the last section, both pieces are appended, and setting i to
                                // Count ends the loop.
                                sectionI.CoteSection.Value = niveauToInsertSup.Value;
                                newSection.CoteSection.Value = niveauToInsertInf.Value;
                                this._Sections.Add(newSection);
                                if (newSectionTailEnDessous != null)
                                {
                                    this._Sections.Add(newSectionTailEnDessous);
                                }
                                i = this._Sections.Count;
                                //On sort de la boucle, on a terminé
                            }
                            NewSectionHasBeenInserted = true;
                        }
                    }
                }
            }
        }

        #endregion

        #region IEventSource methods

        #region Déclaration des events

        /// <summary>
        /// Evenement "SaveTo" :
        /// Lancé lors d'une demande de sauvegarde à cette instance de la classe.
        /// </summary>
        public event Action<ProprietesEcran> SaveTo;

        /// <summary>
        /// Evenement "Updated" :
        /// Lancé à chaque fois que l'intégralité des éléments de cette classe ont été actualisés.
        /// </summary>
        public event Action<ProprietesEcran> Updated;

        /// <summary>
        /// Ce is a special event sent to subscribers of a class upon its dying, so they don't resubscribe.
        /// </summary>
        public event Action<ProprietesEcran> ShallUnsubscribe;

        #endregion

        /// <summary>
        /// Notify subscribers that we should save our data into the object.
        /// </summary>
        /// <param name="mySinkObject"></param>
        public void OnNeedSaveTo(IEventSinkBase mySinkObject)
        {
            // SaveTo and Updated are raised only when something has subscribed.
            this.SaveTo?.Invoke(this);
            this.Updated?.Invoke(this);
        }
        /// <summary>
        /// Method OnDies.
        /// </summary>
        /// <param name="mySinkObject"></param>
        public void OnDies(IEventSinkBase mySinkObject, Type mySourceType)
        {
            // A null type counts as a match. Handlers are cleared before ShallUnsubscribe is
            // raised, so subscribers are not called back during teardown.
            if (mySourceType == null || mySourceType == this.GetType())
            {
                this.Updated = null;
                this.SaveTo = null;
                this.ShallUnsubscribe?.Invoke(this);
                this.ShallUnsubscribe = null;
            }
        }

        #endregion

        public bool CheckIntegrity()
        {
            // Validation rules depend on the running program: only PelviRen checks the pile and
            // BetaD.
            return CheckIntegrity(ParentDonneesProjet.ParentProject, Configuration.ProgramName == Configuration.EnumProgram.PelviRen);
        }
    }
}
