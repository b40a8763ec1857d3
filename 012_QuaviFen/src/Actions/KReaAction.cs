using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;
using QuaviFen.ExtensionMethods;
using QuaviFen.Helpers;
using static QuaviFen.Project;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Type des différentes actions clients supportées
    /// </summary>
    [XmlInclude(typeof(ActionAncrageLiaison))]
    [XmlInclude(typeof(ActionAppuiSurfacique))]
    [XmlInclude(typeof(ActionButon))]
    [XmlInclude(typeof(ActionChargeTrapezoidale))]
    [XmlInclude(typeof(ActionCoefficientMEL))]
    [XmlInclude(typeof(ActionCoefficientPartiels))]
    [XmlInclude(typeof(ActionDalle))]
    [XmlInclude(typeof(Obsoletes.ActionDeplacement))]
    [XmlInclude(typeof(ActionEncastrement))]
    [XmlInclude(typeof(ActionExcavationEau))]
    [XmlInclude(typeof(ActionForceLineaire))]
    [XmlInclude(typeof(Obsoletes.ActionGradientHydraulique))]
    [XmlInclude(typeof(ActionHydraulique))]
    [XmlInclude(typeof(ActionLierne))]
    [XmlInclude(typeof(ActionModificationFacteurBetaD))]
    [XmlInclude(typeof(ActionModificationRaideurEcran))]
    [XmlInclude(typeof(ActionMoment))]
    [XmlInclude(typeof(ActionOptionKranz))]
    [XmlInclude(typeof(ActionPoseBlindage))]
    [XmlInclude(typeof(ActionPousseeReduite))]
    [XmlInclude(typeof(ActionPousseeButeeImposee))]
    [XmlInclude(typeof(Obsoletes.ActionPressionMaximale))]
    [XmlInclude(typeof(ActionRedefinitionCouchesSols))]
    [XmlInclude(typeof(ActionRehausseEcran))]
    [XmlInclude(typeof(ActionRemblaiement))]
    [XmlInclude(typeof(ActionRisberme))]
    [XmlInclude(typeof(ActionSurchargeBoussinesq))]
    [XmlInclude(typeof(ActionSurchargeCaquot))]
    [XmlInclude(typeof(ActionSurchargeCaquotPhasage))]
    [XmlInclude(typeof(ActionSurchargeGraux))]
    [XmlInclude(typeof(ActionTirant))]
    [XmlInclude(typeof(ActionSeisme))]
    [XmlInclude(typeof(Actions3D.ActionExcavation3D))]
    [XmlInclude(typeof(Actions3D.ActionLierne3D))]
    [XmlInclude(typeof(Actions3D.ActionPoutre3D))]
    [XmlInclude(typeof(Actions3D.ActionHydraulique3D))]
    [XmlInclude(typeof(Actions3D.ActionTirantScelle3D))]
    [XmlInclude(typeof(Actions3D.ActionTirantLiaison3D))]
    [XmlInclude(typeof(Actions3D.ActionRemblaiement3D))]
    [XmlInclude(typeof(ActionDalle3D))]
    [XmlInclude(typeof(Actions3D.ActionSurchargeCaquot3D))]
    [XmlInclude(typeof(Actions3D.ActionSurchargeBoussinesq3D))]
    [XmlInclude(typeof(Actions3D.ActionModificationEcran3D))]
    [XmlInclude(typeof(Actions3D.ActionBracon3D))]
    [XmlInclude(typeof(Actions3D.ActionRadier3D))]
    [XmlInclude(typeof(Actions3D.ActionButon3D))]
    [XmlInclude(typeof(ActionRedefinitionCouchesSols3D))]
    [XmlInclude(typeof(Actions3D.ActionForcePonctuelle3D))]
    [XmlInclude(typeof(Actions3D.ActionPousseeButeeImposee3d))]
    [XmlInclude(typeof(Actions3D.ChargeSurfacique3D))]
    [XmlInclude(typeof(Actions3D.Buton3DMultiple))]
    [XmlInclude(typeof(Actions3D.TirantScelle3DMultiple))]
    [XmlInclude(typeof(Actions3D.Poutre3DMultiple))]
    [XmlInclude(typeof(Actions3D.ForcePonctuelle3DMultiple))]

    [XmlType("Action")]
    public abstract class KReaAction : IEventSource<KReaAction>, ITransposable, IPrintableAction, IValidatableModel
    {
        #region Constantes

        /// <summary>
        /// Valeur min du comportement contact et raideur pour les calculs Théa
        /// </summary>
        public const double COMPORTEMENT_ELASTIQUE_MIN_VALUE = -1e10;

        /// <summary>
        /// Valeur max du comportement contact et raideur pour les calculs Théa
        /// </summary>
        public const double COMPORTEMENT_ELASTIQUE_MAX_VALUE = 1e10;

        #endregion

        #region Méthodes abstraites

        /// <summary>
        /// Contrôle de l'intégrité des données de l'action
        /// </summary>
        /// <returns></returns>
        public abstract bool CheckIntegrity();

        /// <summary>
        /// Nom localisé de l'action
        /// </summary>
        /// <returns></returns>
        public abstract string GetLocalizedActionName();

        /// <summary>
        /// Liste des chaînes à imprimer pour l'action
        /// </summary>
        /// <param name="forElu"></param>
        /// <returns></returns>
        public abstract List<string> GetStringToPrint(bool forElu);

        /// <summary>
        /// Initialisation de l'action à partir d'une ligne de données
        /// </summary>
        /// <param name="oLine"></param>
        public virtual void InitFromDataLineDescriptor(IDataLineDescriptor oLine) { }

        /// <summary>
        /// Transposition des cotes de l'action
        /// </summary>
        /// <param name="refValue"></param>
        public abstract void Transpose(double refValue);

        #endregion

        #region Accesseurs

        /// <summary>
        /// Parent objet phasage
        /// </summary>
        [XmlIgnore]
        public Phase ParentPhase { get; set; }

        /// <summary>
        /// Type de l'action entre 100 et 190
        /// </summary>
        public EnumActions TypeAction { get; set; }

        /// <summary>
        /// Côté d'application de l'action à gauche ou à droite (suivant la topographie localement)
        /// Pas utilisé pour les actions "Sol"
        /// </summary>
        public EnumCoteParoi CoteApplication { get; set; }

        /// <summary>
        /// Identifiant unique qui permet de matérialiser s'il existe des liens entre l'action et d'autres entités
        /// </summary>
        public Guid Identifiant { get; set; }

        #endregion

        #region Gestion erreurs données

        /// <summary>
        /// Gestion des erreurs de validation des données
        /// </summary>
        [XmlIgnore]
        public ErrorMessages ErrorMessages { get; set; }

        /// <summary>
        /// Propriété pour savoir si des erreurs de validation existent dans les données
        /// </summary>
        /// <returns></returns>
        public bool HasError
        {
            get
            {
                return ErrorMessages.HasError;
            }
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        protected KReaAction()
        {
            // Each new action gets a fresh Guid. Links to other entities and action numbering are
            // resolved by this identifier.
            Identifiant = Guid.NewGuid();
            TypeAction = EnumActions.NotSet;
            ErrorMessages = new ErrorMessages();
        }
        #endregion

        #region Méthodes

        /// <summary>
        /// Méthode pour récupérer l'indice du mur sur lequel intervient la phase.
        /// </summary>
        /// <returns></returns>
        public Project.EnumEcran GetNumEcran()
        {
            EnumEcran numEcran = Project.EnumEcran.Ecran1;

            // Only a double-wall project whose second data set owns this phase maps to wall 2.
            // Every other case, including single-wall projects, gives wall 1.
            if (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == DonneesInitiales.EnumTypeProjet.DoubleEcran &&
                ParentPhase.ParentPhasage.ParentDonneesProjet.Equals(ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.DonneesProjet2))
            {
                numEcran = Project.EnumEcran.Ecran2;
            }

            return numEcran;
        }

        /// <summary>
        /// Ajoute un message d'erreur à la donnée passée en paramètre ainsi qu'à la liste des erreurs de l'action
        /// </summary>
        /// <param name="data"></param> La donnée à laquelle on rajoute un message d'erreur
        /// <param name="message"></param> Le message à afficher
        public void AddError(Data data, string message)
        {
            ErrorMessages.Add(message);
            // The message always goes into the action's list. The Data is only tagged when one is
            // given, so a null Data still makes HasError true.
            if (data != null) data.ErrorMessages.Add(message); // Ajout du message d'erreur à la donnée
        }

        #region Printing action in Excel cell
        /// <summary>
        /// Chaînes de caractères à modifier dans les classes dérivées
        /// </summary>
        //Retourne par défaut une liste vide => utile car on y ajoute ensuite les anciennes chaînes
        //Virtual permet de fournir une implémentation par défaut qui sera remplacée par des implémentations spécifiques dans les classes dérivées
        public virtual List<String> GetSubStringToPrint(bool inLine)
        {
            return new List<string>();
        }
        #endregion

        /// <summary>
        /// Méthode renvoyant le numéro de l'action dans le phasage
        /// </summary>
        /// <returns></returns>
        [XmlIgnore]
        public virtual int NumeroAction
        {
            get
            {
                return GetNumeroActionInPhasage();
            }
        }

        /// <summary>
        /// Méthode pour effectuer le switch de l'action sur le mur voulu.
        /// </summary>
        /// <param name="wall"></param>
        public void SwitchToWall(EnumEcran wall)
        {
            EnumEcran wallActuel = this.GetActuWall();

            // Récupération du projet
            Project project = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject;

            // Récupération du rang de la phase parente de l'action
            int ordrePhaseParent = ParentPhase.ParentPhasage.GetPhasesOrderedByBranchHierarchy().IndexOf(ParentPhase);

            // Switching to the wall the action is already on does nothing.
            if (wall != wallActuel)
            {
                DonneesProjet dp = wall == EnumEcran.Ecran1 ? project.DonneesProjet1 : project.DonneesProjet2;

                Phase phasePrec = dp.Phasage.GetPhasesOrderedByBranchHierarchy()[ordrePhaseParent];

                // The action is removed from the old phase before being added to the new one, and
                // ParentPhase is updated last. This keeps the action in exactly one phase list.
                ParentPhase.Actions.Remove(this);
                phasePrec.Actions.Add(this);
                ParentPhase = phasePrec;
            }
        }

        /// <summary>
        /// Méthode à surcharger dans les classes filles effectuant l'inversion de chaque action.
        /// </summary>
        public virtual void InverseAction()
        {
            // Only the side is swapped. Other sides fall through unchanged. Overrides that flip
            // geometry should also call this base behaviour.
            switch (CoteApplication)
            {
                case EnumCoteParoi.Gauche:
                    CoteApplication = EnumCoteParoi.Droite;
                    break;
                case EnumCoteParoi.Droite:
                    CoteApplication = EnumCoteParoi.Gauche;
                    break;
            }
        }

        /// <summary>
        /// Méthode permettant de récupérer sur quel mur est l'action
        /// </summary>
        /// <returns></returns>
        public EnumEcran GetActuWall()
        {
            Project project = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject;
            // Any data set other than the first is reported as wall 2. Unlike GetNumEcran, this
            // does not check the project type.
            return ParentPhase.ParentPhasage.ParentDonneesProjet == project.DonneesProjet1 ? EnumEcran.Ecran1 : EnumEcran.Ecran2;
        }

        /// <summary>
        /// Calcul du numéro d'action dans la liste des actions du phasage
        /// </summary>
        /// <returns></returns>
        protected int GetNumeroActionInPhasage()
        {
            // The number is computed from the phasage on each read, so it changes when actions are
            // added, removed or reordered.
            return ParentPhase.ParentPhasage.CalcActionNumber(Identifiant, TypeAction);
        }
        #endregion

        #region Event Update and Unsubscribe

        /// <summary>
        /// Event informing listeners that the object has changed
        /// </summary>
        public event Action<KReaAction>? Updated;

        /// <summary>
        /// MVVM: event for telling views to save their values
        /// </summary>
        public event Action<KReaAction>? SaveTo;

        /// <summary>
        /// MVVM: event for telling view models to unsubscribe and model to remove from list
        /// </summary>
        public event Action<KReaAction>? ShallUnsubscribe;

        /// <summary>
        /// IEventSource explicit implementation:  Called to request the need to save values for the entity
        /// </summary>
        /// <param name="mySinkObject"></param>
        public void OnNeedSaveTo(IEventSinkBase mySinkObject)
        {
            // Object is requesting that all listeners commit their values to model entity
            if (SaveTo != null) SaveTo(this);
            // SaveTo is raised first so listeners have committed their values before Updated tells
            // others the object changed.
            if (Updated != null) Updated(this);

            //Update du relevé de modification si nécessaire
            if (ParentPhase != null && ParentPhase.ParentPhasage != null &&
                ParentPhase.ParentPhasage.ParentDonneesProjet != null && ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject != null)
            {
                ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.FireProjectUpdatedEvent();
            }
        }

        /// <summary>
        /// IEventSource explicit implementation:  Called to request entity to unsubscribe all its listeners
        /// </summary>
        public void OnDies(IEventSinkBase mySinkObject, Type mySourceType)
        {
            // Object is requesting that we unsubscribe all listeners
            if (mySourceType == null || mySourceType == GetType())
            {
                Updated = null;
                SaveTo = null;
                if (ShallUnsubscribe != null) ShallUnsubscribe(this);
                ShallUnsubscribe = null;
            }
        }


        /// <summary>
        /// Recherche si une action existe dans la liste en fonction d'un Guid
        /// </summary>
        /// <param name="tempList"></param>
        /// <param name="actionGuid"></param>
        /// <returns></returns>
        internal static bool SearchActionInListDesactivableByGuid(List<KReaAction> tempList, Guid actionGuid)
        {
            bool isActionFind = false;

            // Parcours des actions pour ajout dans la liste
            foreach (KReaAction desact in tempList)
            {
                if (desact.Identifiant == actionGuid)
                {
                    isActionFind = true;
                    break;
                }
            }

            return isActionFind;
        }

        #endregion

        // The display name uses the type's localised name plus NumeroAction, so it needs an
        // attached ParentPhase.
        public string DefaultDisplayName => $"{TypeAction.LocalizedString()} {NumeroAction}";
        public virtual string DisplayName => DefaultDisplayName;

    }

    #region Tests intégrité données action
    /// <summary>
    /// Structure correspondant à une action
    /// </summary>
    public class OptionTalusRisberme : ITransposable
    {
        #region Enumération spécifique à la classe

        /// <summary>
        /// Type de Talus ou Risberme
        /// </summary>
        public enum EnumTalusRisberme
        {
            /// <summary>
            /// Type Talus
            /// </summary>
            Talus, //Talus

            /// <summary>
            /// Type Risberme
            /// </summary>
            Risberme //Risberme
        }

        /// <summary>
        /// Méthode de calcul du Talus ou Risberme
        /// </summary>
        public enum EnumMethodeTalusRisberme
        {
            /// <summary>
            /// Surcharges équivalentes réparties sur chaque couche intopercée de la trapèze
            /// </summary>
            SurchargesEquivalentes, //Surcharges équivalentes réparties sur chaque couche intopercée de la trapèze
            /// <summary>
            /// Méthode simplifiée, ressort
            /// </summary>
            MethodeSimplifiee, //Méthode simplifiée, ressort
            /// <summary>
            /// Calcul de rupture plan de couche du talus -> dans le projet nord::méthode des percollements obliques.
            /// </summary>
            CalculALaRupturePlan, //Calcul de rupture plan de couche du talus -> dans le projet nord::méthode des percollements obliques.
            /// <summary>
            /// Calcul de rupture plan de couche du talus ou Risberme en arc circulaire pour le phasage
            /// </summary>
            CalculALaRuptureArc //Calcul de rupture plan de couche du talus ou Risberme en arc circulaire pour le phasage
        }
        #endregion

        #region Accesseurs
        /// <summary>
        /// Booléen à vrai si l'action est prise en compte absent si désactivé
        /// </summary>
        public bool IsActif { get; set; }

        /// <summary>
        /// Type de Talus ou Risberme, Risberme par défaut
        /// </summary>
        public EnumTalusRisberme TypeTalusRisberme
        { get; set; }

        /// <summary>
        /// The method is read from the project options, so it is the same for every slope or berm
        /// in the project. It is not stored on this object.
        /// </summary>
        public EnumMethodeTalusRisberme GetMethodeTalusRisberme(KReaAction parentAction)
        {
            return parentAction.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.MethodeTalusRisberme;
        }

        /// <summary>
        /// Cote de départ côté extérieur excavation
        /// </summary>

        [XmlElement("zTete")]
        public Data ZTete { get; set; }

        /// <summary>
        /// Cote de départ côté sol mur
        /// </summary>
        [XmlElement("zBase")]
        public Data ZBase { get; set; }

        /// <summary>
        /// Distance horizontale comptée de l'excavation
        /// </summary>
        [XmlElement("aDistanceTete")]
        public Data ADistanceTete { get; set; }

        /// <summary>
        /// Distance horizontale comptée du mur
        /// </summary>
        [XmlElement("bDistanceBase")]
        public Data BDistanceBase { get; set; }

        /// <summary>
        /// Coefficient multiplicateur de terrain: valeur présentée dans Optionnel
        /// </summary>
        [XmlElement("aeCoefMultiplicateur")]
        public Data AeCoefMultiplicateur { get; set; }

        /// <summary>
        /// Angle du talus avec l'horizontale
        /// </summary>
        [XmlIgnore]
        public Data Angle
        {
            get
            {
                Data tAlpha =
                new Data("a", EnumDataType.Angle, false);

                // The returned Data stays void when the option is inactive or any of the four
                // inputs is missing. Callers must test IsNullOrVoid before reading Value.
                if (!IsActif || ADistanceTete.IsNullOrVoid() || BDistanceBase.IsNullOrVoid() || ZTete.IsNullOrVoid() || ZBase.IsNullOrVoid())
                    return tAlpha;

                // Both gaps are absolute, so the angle does not depend on which of the two
                // distances or levels is larger. Example: distances 5 and 2 with levels 10 and 7
                // give da = 3, dz = 3, so the angle is atan(1) = 45 degrees.
                double da = Math.Abs(ADistanceTete.Value - BDistanceBase.Value);
                double dz = Math.Abs(ZTete.Value - ZBase.Value);

                // The angle is only set when there is a level difference, so equal levels leave it
                // void rather than 0. When da is 0 and dz is positive, atan of +infinity gives 90
                // degrees. The division by PI and multiplication by 180 converts radians to
                // degrees.
                if (dz > 0) tAlpha.Value = Math.Atan(dz / da) / Math.PI * 180d;
                return tAlpha;
            }
        }

        /// <summary>
        /// Gestion des erreurs allant être crées pour talus risberme
        /// </summary>
        [XmlIgnore]
        public ErrorMessages ErrorMessages { get; set; }

        #endregion

        #region Constructeur
        /// <summary>
        /// Constructeur
        /// </summary>
        public OptionTalusRisberme()
        {
            InitAction();
        }
        #endregion

        #region Méthodes

        /// <summary>
        /// Méthode de contrôle des données
        /// </summary>
        /// <param name="parentAction"></param>
        /// <returns></returns>
        public bool CheckIntegrity(KReaAction parentAction)
        {
            // Messages are cleared first so a re-check reports only the current state. Messages
            // already added to each Data are not cleared here.
            ErrorMessages.Clear();

            // A null parent returns false with no message, so HasError stays false in that case.
            if (parentAction == null)
                return false;

            DonneesInitiales.EnumTypeProjetCotesProfondeurs typeCoteProfondeur = parentAction.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs;

            if (IsActif)
            {
                Data tZMin, tZMax;
                GetMinMaxFromParentAction(parentAction, out tZMin, out tZMax);
                
                //Contrôle de validité des données
                if (!tZMin.IsNullOrVoid() && !tZMax.IsNullOrVoid())
                {
                    CheckIntegrityNiveaux(parentAction.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject, ZBase, tZMax, tZMin);
                    // The previous phase is used so the ground level is the one before this step's
                    // digging or fill is applied.
                    Data tZMaxAction = parentAction.ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(parentAction.CoteApplication, parentAction.ParentPhase.PreviousPhase, true, true, TypeTalusRisberme == EnumTalusRisberme.Talus, 0);
                    // The head level is capped by whichever is higher, the parent's zMax or the
                    // ground roof level. That roof level is read from the previous phase, with the
                    // last flag set for a slope. The base level is checked against zMax alone.
                    Data tZChoixMax = SoilHelper.Point1EstAuDessusDePoint2(tZMax, tZMaxAction, typeCoteProfondeur) ? tZMax : tZMaxAction;
                    CheckIntegrityNiveaux(parentAction.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject, ZTete, tZChoixMax, tZMin);
                }
                else
                {
                    // Without usable bounds from the parent action, both levels are flagged as out
                    // of range rather than left unchecked. This also happens when the parent is
                    // neither an excavation nor a fill.
                    AddError(ZTete, "OptionTalusRisberme.zHorsAction");
                    AddError(ZBase, "OptionTalusRisberme.zHorsAction");
                }

                //Si ZBase supérieur à ZTête, erreur
                if (!ZTete.IsNullOrVoid() && !ZBase.IsNullOrVoid() && SoilHelper.Point1EstAuDessusOuMemeNiveauQuePoint2(ZBase, ZTete, typeCoteProfondeur))
                {
                    if (TypeTalusRisberme == EnumTalusRisberme.Risberme)
                        AddError(ZTete, "OptionTalusRisberme.zTeteSensDefinition");
                    else
                        AddError(ZBase, "OptionTalusRisberme.zBaseSensDefinition");
                }

                CheckIntegrityDistance(ADistanceTete);
                CheckIntegrityDistance(BDistanceBase);

                // The ordering test only runs when both distances are present. Format errors on
                // them are already recorded by CheckIntegrityDistance.
                if (!ADistanceTete.IsNullOrVoid() && !BDistanceBase.IsNullOrVoid())
                {
                    // For a slope the head distance must be strictly greater than the base
                    // distance. For a berm it is the reverse. Equal distances are rejected in both
                    // cases.
                    if (TypeTalusRisberme == EnumTalusRisberme.Talus) //Distance à l'action supérieure à la distance à la paroi
                    {
                        if (ADistanceTete.Value <= BDistanceBase.Value)
                        {
                            AddError(ADistanceTete, "OptionTalusRisberme.aInfb");
                            AddError(BDistanceBase, "OptionTalusRisberme.aInfb");
                        }
                    }
                    else
                    {
                        if (BDistanceBase.Value <= ADistanceTete.Value)
                        {
                            AddError(ADistanceTete, "OptionTalusRisberme.bInfa");
                            AddError(BDistanceBase, "OptionTalusRisberme.bInfa");
                        }
                    }
                }

                //Contrôle de validité des données
                Data tAeCoefMultiplicateur = DataHelper.CheckDataFormat(AeCoefMultiplicateur, ErrorMessages, "");
                // The normalised value is copied back only when parsing succeeded. Otherwise the
                // entered value is kept and the format error has already been recorded.
                if (!tAeCoefMultiplicateur.IsNullOrVoid()) AeCoefMultiplicateur.CopyFrom(tAeCoefMultiplicateur);
            }

            // An inactive option always passes, since no checks run.
            return !ErrorMessages.HasError;
        }

        /// <summary>
        /// Méthode qui donne la liste des actions à imprimer
        /// </summary>
        internal List<string> GetStringToPrint()
        {
            List<string> listStr = new List<string>();

            //Seulement si action activée
            if (IsActif)
            {
                //Type talus/risberme
                listStr.Add(String.Format("\t{0}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name, Enum.GetName(typeof(EnumTalusRisberme), TypeTalusRisberme)), QuaviFen.Localization.LocalizedGroup.Controls]));
                //Cote de départ côté extérieur excavation
                listStr.Add(String.Format("\t{0} {1}\t{2} {3}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.zTete", GetType().Name), QuaviFen.Localization.LocalizedGroup.Controls], ZTete.DisplayUnitAndValue, Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.aDistanceTete", GetType().Name), QuaviFen.Localization.LocalizedGroup.Controls], ADistanceTete.DisplayUnitAndValue));
                //Cote de départ côté sol mur
                listStr.Add(String.Format("\t{0} {1}\t{2} {3}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.zBase", GetType().Name), QuaviFen.Localization.LocalizedGroup.Controls], ZBase.DisplayUnitAndValue, Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.bDistanceBase", GetType().Name), QuaviFen.Localization.LocalizedGroup.Controls], BDistanceBase.DisplayUnitAndValue));
                //Coefficient multiplicateur de terrain
                listStr.Add(String.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.aeCoefMultiplicateur", GetType().Name), QuaviFen.Localization.LocalizedGroup.Controls], AeCoefMultiplicateur.DisplayUnitAndValue));
            }

            return listStr;
        }

        public bool HasError { get { return ErrorMessages.HasError; } }

        public void AddError(Data data, string message)
        {
            ErrorMessages.Add(message);
            if (data != null) data.ErrorMessages.Add(message); // Ajout du message d'erreur à la donnée
        }


        /// <summary>
        /// Methode de récupération du z min et max de l'action en accord avec l'action parente (Excavation ou Remblai)
        /// </summary>
        /// <param name="parentAction"></param>
        /// <param name="zMin"></param>
        /// <param name="zMax"></param>
        private void GetMinMaxFromParentAction(KReaAction parentAction, out Data zMin, out Data zMax)
        {
            // Both placeholders carry the name "zMax". They are overwritten for the two supported
            // parent types.
            zMin = new Data("zMax", EnumDataType.DistanceCote, false);
            zMax = new Data("zMax", EnumDataType.DistanceCote, false);

            // Only excavation and fill parents give bounds. Any other type leaves both bounds
            // void, which leads to the zHorsAction errors.
            switch (parentAction.TypeAction)
            {
                case (EnumActions.ExcavationEau):
                    GetMinMaxFromExcavation((ActionExcavationEau)parentAction, out zMin, out zMax);
                    break;
                case (EnumActions.Remblaiement):
                    GetMinMaxFromRemblaiement((ActionRemblaiement)parentAction, out zMin, out zMax);
                    break;
            }
        }

        /// <summary>
        /// Methode de récupération du z min et max de l'action en accord avec l'action parente (Excavation)
        /// </summary>
        /// <param name="excavation"></param>
        /// <param name="zMin"></param>
        /// <param name="zMax"></param>
        private void GetMinMaxFromExcavation(ActionExcavationEau excavation, out Data zMin, out Data zMax)
        {
            zMin = new Data("zMin", excavation.NiveauExcavation.Value, EnumDataType.DistanceCote, false);
            Data zMaxTemp = excavation.ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(excavation.CoteApplication, excavation.ParentPhase.PreviousPhase, true, true, false, 0);
            // When no ground roof level is found, zMax falls back to the excavation level, so zMin
            // equals zMax.
            if (!zMaxTemp.IsNullOrVoid())
                zMax = new Data("zMax", zMaxTemp.Value, EnumDataType.DistanceCote, false);
            else
                zMax = new Data("zMax", excavation.NiveauExcavation.Value, EnumDataType.DistanceCote, false);
        }

        /// <summary>
        /// Methode de récupération du z min et max de l'action en accord avec l'action parente (Remblai)
        /// </summary>
        /// <param name="remblai"></param>
        /// <param name="zMin"></param>
        /// <param name="zMax"></param>
        private void GetMinMaxFromRemblaiement(ActionRemblaiement remblai, out Data zMin, out Data zMax)
        {
            // For a fill, the range runs from the fill base up to the roof of the fill soil layer.
            zMax = new Data("zMax", remblai.SolRemblai.NiveauToitCouche.Value, EnumDataType.DistanceCote, false);
            zMin = new Data("zMin", remblai.NiveauBaseRemblai.Value, EnumDataType.DistanceCote, false);
        }

        /// <summary>
        /// Methode de check des données afin de savoir si celles-ci sont dans les bornes fixées par les actions rivales
        /// </summary>
        /// <param name="project"></param>
        /// <param name="zToCheck"></param>
        /// <param name="zTopMax"></param>
        /// <param name="zBotMax"></param>
        private void CheckIntegrityNiveaux(QuaviFen.Project project, Data zToCheck, Data zTopMax, Data zBotMax)
        {
            Data zTempZ1 = DataHelper.CheckDataFormat(zToCheck, ErrorMessages, "");
            if (!zTempZ1.IsNullOrVoid())
            {
                // The parsed value replaces the entered one before the comparisons, so they use
                // the normalised value.
                zToCheck.CopyFrom(zTempZ1);

                // A level below the lower bound or above the upper bound is flagged. A level equal
                // to either bound is accepted.
                if (SoilHelper.Point1EstEnDessousDePoint2(zToCheck, zBotMax, project.ProjectOptions.TypeProjetCotesProfondeurs))
                    AddError(zToCheck, "OptionTalusRisberme.zHorsAction");
                if (SoilHelper.Point1EstAuDessusDePoint2(zToCheck, zTopMax, project.ProjectOptions.TypeProjetCotesProfondeurs))
                    AddError(zToCheck, "OptionTalusRisberme.zHorsSol");
            }
        }

        /// <summary>
        /// Methode de check des distances entrées dans l'action pour isntance supérieur à 0
        /// </summary>
        /// <param name="dToCheck"></param>
        private void CheckIntegrityDistance(Data dToCheck)
        {
            Data tD = DataHelper.CheckDataFormat(dToCheck, ErrorMessages, "");
            if (!tD.IsNullOrVoid())
            {
                dToCheck.CopyFrom(tD);
                // Zero and negative distances are rejected. A void distance gives no error here.
                if (dToCheck.Value <= 0) AddError(dToCheck, "OptionTalusRisberme.dInfZero");
            }
        }



        /// <summary>
        /// Méthode d'initialisation des valeurs par défaut
        /// </summary>
        private void InitAction()
        {
            // The option starts inactive, so a new instance produces no printed lines and no
            // validation errors.
            IsActif = false;
            TypeTalusRisberme = EnumTalusRisberme.Risberme;

            ZBase = new Data("zb", EnumDataType.DistanceCote, false);
            ZTete = new Data("zb", EnumDataType.DistanceCote, false);
            ADistanceTete = new Data("zb", EnumDataType.DistanceCote, false);
            BDistanceBase = new Data("zb", EnumDataType.DistanceCote, false);
            // The multiplier defaults to 1, which leaves the soil term unchanged. The other inputs
            // start void, so an activated option must be filled in before it passes the checks.
            AeCoefMultiplicateur = new Data("αe", 1d, EnumDataType.SansUnite, false);

            ErrorMessages = new ErrorMessages();
        }
        #endregion

        #region ITransposable members

        public void Transpose(double refValue)
        {
            // Only the levels are transposed. The horizontal distances and the multiplier are not
            // level values and stay as entered.
            ZBase.Transpose(refValue);
            ZTete.Transpose(refValue);
        }

        #endregion
    }
    #endregion
}
