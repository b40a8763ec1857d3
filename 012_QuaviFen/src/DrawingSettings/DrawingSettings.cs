/*
 * Keeps, for each kind of drawable entity, which data labels are shown and where, in the nested
 * dictionary DrawSettings (entity, then data, then position), and reports changes through events.
 * The parameterless constructor fills every entity/data pair that GetDatasToDraw4Entity allows
 * with Sans. The Project constructor then overrides a few pairs with chosen positions, and
 * CompleteMissingParametres later copies those defaults into any allowed pair that is absent,
 * leaving stored pairs as they are. Within this class, pairs are written through AddParametre and
 * RemoveParametre and read through GetParametre4Entity, while the static lookups describe which
 * data and positions each entity accepts. OnNeedSaveTo lets subscribers write back through SaveTo,
 * then raises Updated and notifies the parent project; OnDies drops all subscribers.
 */
using QuaviFen.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace QuaviFen.DrawingSettings
{
    /// <summary>
    /// Classe qui contient les parametres de mise en page des entites.
    /// </summary>
    public class DrawingSettings : IEventSource<DrawingSettings>
    {
        #region Properties

        /// <summary>
        /// Dictionnaire qui associe: [Entite]->[donnee]->[emplacement_de_la_donnee]
        /// </summary>
        public SerializableDictionary<EnumEntityToDraw, SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw>> DrawSettings;

        /// <summary>
        /// Project containing the settings
        /// </summary>
        [XmlIgnore]
        public Project ParentProject { get; set; }

        #endregion Properties

        #region Constructors
        /// <summary>
        /// Constructeur vide
        /// </summary>
        public DrawingSettings()
        {
            // The dictionary is created here rather than left null because GetParametre4Entity and
            // RemoveParametre read it without a null check; only AddParametre guards against null.
            DrawSettings = new SerializableDictionary<EnumEntityToDraw, SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw>>();
            // GetEntitiesToDraw yields every enum value including EmptyEntity, but EmptyEntity
            // gets no data list, so the outer dictionary ends with 15 keys after this loop.
            foreach (EnumEntityToDraw entity in GetEntitiesToDraw())
            {
                foreach (EnumDataToDraw data in GetDatasToDraw4Entity(entity))
                {
                    // The first data of an entity makes AddParametre create that entity's inner
                    // dictionary; each later data goes into the same one. Sans is also the first
                    // option GetEmplacementToDraw4EntityData offers for every allowed pair.
                    AddParametre(entity, data, EnumEmplacementToDraw.Sans);
                }
            }
        }

        /// <summary>
        /// Constructeur avec projet en entree
        /// </summary>
        /// <param name="parentProject">containing project</param>
        public DrawingSettings(Project parentProject) : this()
        {
            // Of the two constructors only this one sets ParentProject. It is XmlIgnore, so an
            // instance built otherwise keeps it null until assigned, and OnNeedSaveTo dereferences
            // it.
            ParentProject = parentProject;

            // Each call replaces a Sans entry seeded by this(), since AddParametre removes the
            // pair and adds it again. Each position chosen here is one that
            // GetEmplacementToDraw4EntityData lists for the pair, e.g. Tirant/PrecontrainteP
            // offers Sans, Haut and Bas and gets Haut. AddParametre does not check that list, so
            // new defaults have to be kept within it by hand.
            AddParametre(EnumEntityToDraw.Couche, EnumDataToDraw.Cote, EnumEmplacementToDraw.Gauche);
            AddParametre(EnumEntityToDraw.Tirant, EnumDataToDraw.PrecontrainteP, EnumEmplacementToDraw.Haut);
            AddParametre(EnumEntityToDraw.Buton, EnumDataToDraw.PrecontrainteP, EnumEmplacementToDraw.Milieu);
            AddParametre(EnumEntityToDraw.AncrageLiaison, EnumDataToDraw.PrecontrainteP, EnumEmplacementToDraw.Exterieur);
            // These four store Sans, the value this() already put there, so the content stays the
            // same; they still form part of the defaults CompleteMissingParametres copies.
            AddParametre(EnumEntityToDraw.Tirant, EnumDataToDraw.Nom, EnumEmplacementToDraw.Sans);
            AddParametre(EnumEntityToDraw.AncrageLiaison, EnumDataToDraw.Nom, EnumEmplacementToDraw.Sans);
            AddParametre(EnumEntityToDraw.Buton, EnumDataToDraw.Nom, EnumEmplacementToDraw.Sans);
            AddParametre(EnumEntityToDraw.Poutre, EnumDataToDraw.Nom, EnumEmplacementToDraw.Sans);
        }

        #endregion Constructors

        /// <summary>
        /// Adds every allowed entity/data pair that DrawSettings lacks, taking its position from a
        /// freshly built DrawingSettings(ParentProject), and never overwrites a stored pair.
        /// Example: if Tirant holds only Nom, it gains CoteZa Sans, PrecontrainteP Haut and
        /// RaideurK Sans, while Nom keeps its stored value.
        /// </summary>
        public void CompleteMissingParametres()
        {
            // The temporary instance holds every allowed pair because its constructor chains
            // through this(); it is only read from below.
            DrawingSettings missingSettings = new DrawingSettings(ParentProject);
            foreach (EnumEntityToDraw entity in GetEntitiesToDraw())
            {
                // When the entity is absent this is a new empty dictionary that is not stored, so
                // ContainsKey is false for every data and all of them get added. It is fetched
                // once per entity; the dictionary AddParametre then creates is a different object,
                // but each data occurs once in the list, so no data just added is looked up again.
                SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw> dictDatas4Entity = GetParametre4Entity(entity);
                foreach (EnumDataToDraw data in GetDatasToDraw4Entity(entity))
                {
                    // The initial value is overwritten by TryGetValue; it only serves as the out
                    // target.
                    EnumEmplacementToDraw emplacement = EnumEmplacementToDraw.Sans;
                    // TryGetValue succeeds for every data from GetDatasToDraw4Entity because the
                    // temporary instance was seeded with all of them, so ContainsKey decides
                    // whether the pair is added.
                    if (!dictDatas4Entity.ContainsKey(data) && missingSettings.GetParametre4Entity(entity).TryGetValue(data, out emplacement))
                    {
                        AddParametre(entity, data, emplacement);
                    }
                }
            }
        }

        #region Methods

        /// <summary>
        /// Ajoute la donnee data avec son emplacement à ajouter à l'entité entity.
        /// </summary>
        /// <param name="entity">Entité</param>
        /// <param name="data">Donnée à afficher</param>
        /// <param name="emplacement">Emplacement de la donnée</param>
        public void AddParametre(EnumEntityToDraw entity, EnumDataToDraw data, EnumEmplacementToDraw emplacement)
        {
            // This must run before RemoveParametre, which reads DrawSettings without a null check.
            if (DrawSettings == null)
            {
                DrawSettings = new SerializableDictionary<EnumEntityToDraw, SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw>>();
            }

            //on supprime si on a déjà un élément avec cet id
            RemoveParametre(entity, data);

            //On ajoute.
            if (DrawSettings.TryGetValue(entity, out SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw> DicTmpData))
            {
                //si on a bien trouvé l'élément, on le rajoute dedans... normalement on aurait du supprimé avant
                DicTmpData.Add(data, emplacement);
            }
            else
            {
                //si on n'a pas trouvé l'élément, on le crée normalement
                DicTmpData = new SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw>();
                // Reached when the entity had no dictionary, including when RemoveParametre just
                // deleted it because the replaced data was its only one. Example: setting
                // Nappe/Cote removes Nappe's entry, and it is recreated here.
                DicTmpData.Add(data, emplacement);
                // No duplicate key is possible because TryGetValue just failed for this entity.
                DrawSettings.Add(entity, DicTmpData);
            }
        }

        /// <summary>
        /// Get les parametres associes a une entite
        /// </summary>
        /// <param name="entity">entite</param>
        public SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw> GetParametre4Entity(EnumEntityToDraw entity)
        {
            // DrawSettings must not be null here; the constructors and AddParametre are what
            // create it.
            if (!DrawSettings.TryGetValue(entity, out SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw> DicTmpData))
            {
                // This dictionary is not added to DrawSettings, so anything written into it is
                // lost; AddParametre is the way to store a pair.
                DicTmpData = new SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw>();
            }
            return DicTmpData;
        }

        /// <summary>
        /// Permet de supprimer un parametre de mise en page
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="data"></param>
        public void RemoveParametre(EnumEntityToDraw entity, EnumDataToDraw data)
        {
            // A missing entity or missing data leaves everything unchanged, which lets
            // AddParametre call this before every add.
            if (DrawSettings.TryGetValue(entity, out SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw> DicTmpData))
            {
                foreach (KeyValuePair<EnumDataToDraw, EnumEmplacementToDraw> element in DicTmpData)
                {
                    if (element.Key == data)
                    {
                        DicTmpData.Remove(data);
                        // An entity left with no data is removed entirely, so this path never
                        // leaves an empty inner dictionary; GetParametre4Entity then returns a
                        // fresh empty one for it.
                        if (DicTmpData.Count == 0)
                        {
                            DrawSettings.Remove(entity);
                        }
                        // Leaving right after the removal means the enumerator is never advanced
                        // over the changed dictionary; a key occurs at most once, so nothing else
                        // could match.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Récupère la liste des entités pour lesquels il y a des paramètres de tracé.
        /// </summary>
        /// <returns></returns>
        public static List<EnumEntityToDraw> GetEntitiesToDraw()
        {
            List<EnumEntityToDraw> listRCs = new List<EnumEntityToDraw>();
            // Enum.GetValues returns values ordered by underlying value. With implicit numbering
            // that is declaration order, so the 16 values run from Couche to EmptyEntity.
            foreach (EnumEntityToDraw item in Enum.GetValues(typeof(EnumEntityToDraw)))
            {
                listRCs.Add(item);
            }
            return listRCs;
        }

        /// <summary>
        /// Récupère la liste des données pour lesquels il y a des paramètres de tracé en fonction de l'entité.
        /// </summary>
        /// <returns></returns>
        public static List<EnumDataToDraw> GetDatasToDraw4Entity(EnumEntityToDraw entity)
        {
            List<EnumDataToDraw> listRCs = new List<EnumDataToDraw>();
            // The order of the Add calls sets the order of the returned list, which is the order
            // the constructor and CompleteMissingParametres fill pairs in.
            switch (entity)
            {
                case EnumEntityToDraw.AncrageLiaison:
                    listRCs.Add(EnumDataToDraw.CoteZa);
                    listRCs.Add(EnumDataToDraw.RaideurK);
                    listRCs.Add(EnumDataToDraw.PrecontrainteP);
                    listRCs.Add(EnumDataToDraw.Nom);
                    break;
                case EnumEntityToDraw.Buton:
                    listRCs.Add(EnumDataToDraw.CoteZa);
                    listRCs.Add(EnumDataToDraw.RaideurK);
                    listRCs.Add(EnumDataToDraw.PrecontrainteP);
                    listRCs.Add(EnumDataToDraw.Nom);
                    break;
                case EnumEntityToDraw.ChargeTrapezoidale:
                    listRCs.Add(EnumDataToDraw.CoteZtEtZb);
                    listRCs.Add(EnumDataToDraw.SurchargeQhtQhb);
                    break;
                case EnumEntityToDraw.Couche:
                    listRCs.Add(EnumDataToDraw.Cote);
                    listRCs.Add(EnumDataToDraw.Nom);
                    listRCs.Add(EnumDataToDraw.ParamSol);
                    break;
                case EnumEntityToDraw.Dalle:
                    listRCs.Add(EnumDataToDraw.CoteZa);
                    listRCs.Add(EnumDataToDraw.RaideurK);
                    listRCs.Add(EnumDataToDraw.Nom);
                    break;
                case EnumEntityToDraw.Ecran:
                    listRCs.Add(EnumDataToDraw.CotePiedTeteSection);
                    listRCs.Add(EnumDataToDraw.RaideurSection);
                    break;
                case EnumEntityToDraw.Encastrement:
                    listRCs.Add(EnumDataToDraw.CoteZ);
                    listRCs.Add(EnumDataToDraw.RaideurEnRotationRr);
                    listRCs.Add(EnumDataToDraw.Nom);
                    break;
                case EnumEntityToDraw.ForceLineaire:
                    listRCs.Add(EnumDataToDraw.CoteZ);
                    listRCs.Add(EnumDataToDraw.ForceF);
                    break;
                case EnumEntityToDraw.GradientHydraulique:
                    listRCs.Add(EnumDataToDraw.CoteZpOuZaXpEtXa);
                    break;
                case EnumEntityToDraw.Lierne:
                    listRCs.Add(EnumDataToDraw.CoteZa);
                    listRCs.Add(EnumDataToDraw.RaideurK);
                    listRCs.Add(EnumDataToDraw.Nom);
                    break;
                case EnumEntityToDraw.Moment:
                    listRCs.Add(EnumDataToDraw.CoteZ);
                    listRCs.Add(EnumDataToDraw.MomentM);
                    break;
                case EnumEntityToDraw.Nappe:
                    listRCs.Add(EnumDataToDraw.Cote);
                    break;
                case EnumEntityToDraw.Poutre:
                    listRCs.Add(EnumDataToDraw.CoteZa);
                    listRCs.Add(EnumDataToDraw.RaideurK);
                    listRCs.Add(EnumDataToDraw.Nom);
                    break;
                case EnumEntityToDraw.Surcharge:
                    listRCs.Add(EnumDataToDraw.SurchargeQ);
                    break;
                case EnumEntityToDraw.Tirant:
                    listRCs.Add(EnumDataToDraw.CoteZa);
                    listRCs.Add(EnumDataToDraw.PrecontrainteP);
                    listRCs.Add(EnumDataToDraw.RaideurK);
                    listRCs.Add(EnumDataToDraw.Nom);
                    break;
                // EmptyEntity, and any value not listed above, gets an empty list, so no pair is
                // ever seeded or completed for it.
                default:
                    break;
            }
            return listRCs;
        }

        /// <summary>
        /// Récupère la liste des emplacements possibles pour une donnée d'une entité.
        /// </summary>
        /// <returns></returns>
        public static List<Enum> GetEmplacementToDraw4EntityData(EnumEntityToDraw entity, EnumDataToDraw data)
        {
            // Each element is an EnumEmplacementToDraw boxed as Enum, so it must be cast back
            // before use as a position.
            List<Enum> listRCs = new List<Enum>();

            // A pair not allowed for the entity gives an empty list, without even Sans; for
            // example Couche with RaideurK.
            if (!GetDatasToDraw4Entity(entity).Contains(data))
            {
                return listRCs;
            }

            // Sans comes first for every allowed pair, so each allowed pair has at least one
            // option.
            listRCs.Add(EnumEmplacementToDraw.Sans);
            switch (entity)
            {
                case EnumEntityToDraw.AncrageLiaison:
                    switch (data)
                    {
                        case EnumDataToDraw.ParamSol: break;
                        case EnumDataToDraw.RaideurEnRotationRr: break;
                        case EnumDataToDraw.CoteZa:
                            listRCs.Add(EnumEmplacementToDraw.Interieur);
                            listRCs.Add(EnumEmplacementToDraw.Exterieur);
                            break;
                        case EnumDataToDraw.RaideurK:
                            listRCs.Add(EnumEmplacementToDraw.Interieur);
                            listRCs.Add(EnumEmplacementToDraw.Exterieur);
                            break;
                        case EnumDataToDraw.PrecontrainteP:
                            listRCs.Add(EnumEmplacementToDraw.Interieur);
                            listRCs.Add(EnumEmplacementToDraw.Exterieur);
                            break;
                        // Across all entities Nom offers only Haut besides Sans, except for
                        // Couche, where it offers Droite, Milieu and Gauche.
                        case EnumDataToDraw.Nom:
                            listRCs.Add(EnumEmplacementToDraw.Haut);
                            break;
                    }
                    break;
                case EnumEntityToDraw.Buton:
                    switch (data)
                    {
                        case EnumDataToDraw.ParamSol: break;
                        case EnumDataToDraw.RaideurEnRotationRr: break;
                        case EnumDataToDraw.CoteZa:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Milieu);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        case EnumDataToDraw.RaideurK:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Milieu);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        case EnumDataToDraw.PrecontrainteP:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Milieu);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        case EnumDataToDraw.Nom:
                            listRCs.Add(EnumEmplacementToDraw.Haut);
                            break;
                    }
                    break;
                case EnumEntityToDraw.ChargeTrapezoidale:
                    switch (data)
                    {
                        case EnumDataToDraw.CoteZtEtZb:
                            listRCs.Add(EnumEmplacementToDraw.Interieur);
                            listRCs.Add(EnumEmplacementToDraw.Exterieur);
                            break;
                        case EnumDataToDraw.SurchargeQhtQhb:
                            listRCs.Add(EnumEmplacementToDraw.Interieur);
                            listRCs.Add(EnumEmplacementToDraw.Exterieur);
                            break;
                    }
                    break;
                case EnumEntityToDraw.Couche:
                    switch (data)
                    {
                        case EnumDataToDraw.Cote:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Milieu);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        case EnumDataToDraw.Nom:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Milieu);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        case EnumDataToDraw.ParamSol:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Milieu);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                    }
                    break;
                case EnumEntityToDraw.Dalle:
                    switch (data)
                    {
                        case EnumDataToDraw.CoteZa:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Milieu);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        case EnumDataToDraw.RaideurK:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Milieu);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        case EnumDataToDraw.Nom:
                            listRCs.Add(EnumEmplacementToDraw.Haut);
                            break;
                    }
                    break;
                case EnumEntityToDraw.Ecran:
                    switch (data)
                    {
                        case EnumDataToDraw.CotePiedTeteSection:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        case EnumDataToDraw.RaideurSection:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                    }
                    break;
                case EnumEntityToDraw.Encastrement:
                    switch (data)
                    {
                        case EnumDataToDraw.CoteZ:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        case EnumDataToDraw.RaideurEnRotationRr:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        case EnumDataToDraw.Nom:
                            listRCs.Add(EnumEmplacementToDraw.Haut);
                            break;
                    }
                    break;
                case EnumEntityToDraw.ForceLineaire:
                    switch (data)
                    {
                        case EnumDataToDraw.CoteZ:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        case EnumDataToDraw.ForceF:
                            // ForceF is the only data that is offered Incline.
                            listRCs.Add(EnumEmplacementToDraw.Incline);
                            break;
                    }
                    break;
                case EnumEntityToDraw.GradientHydraulique:
                    switch (data)
                    {
                        case EnumDataToDraw.CoteZpOuZaXpEtXa:
                            listRCs.Add(EnumEmplacementToDraw.Interieur);
                            listRCs.Add(EnumEmplacementToDraw.Exterieur);
                            break;
                    }
                    break;
                case EnumEntityToDraw.Lierne:
                    switch (data)
                    {
                        case EnumDataToDraw.CoteZa:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Milieu);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        case EnumDataToDraw.RaideurK:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Milieu);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        case EnumDataToDraw.Nom:
                            listRCs.Add(EnumEmplacementToDraw.Haut);
                            break;
                    }
                    break;
                case EnumEntityToDraw.Moment:
                    switch (data)
                    {
                        case EnumDataToDraw.CoteZ:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        case EnumDataToDraw.MomentM:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                    }
                    break;
                case EnumEntityToDraw.Nappe:
                    switch (data)
                    {
                        case EnumDataToDraw.Cote:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Milieu);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                    }
                    break;
                case EnumEntityToDraw.Poutre:
                    switch (data)
                    {
                        case EnumDataToDraw.CoteZa:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Milieu);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        case EnumDataToDraw.RaideurK:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Milieu);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        case EnumDataToDraw.Nom:
                            listRCs.Add(EnumEmplacementToDraw.Haut);
                            break;
                    }
                    break;
                case EnumEntityToDraw.Surcharge:
                    switch (data)
                    {
                        case EnumDataToDraw.SurchargeQ:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Milieu);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                    }
                    break;
                case EnumEntityToDraw.Tirant:
                    switch (data)
                    {
                        case EnumDataToDraw.ParamSol: break;
                        case EnumDataToDraw.RaideurEnRotationRr: break;
                        case EnumDataToDraw.CoteZa:
                            listRCs.Add(EnumEmplacementToDraw.Droite);
                            listRCs.Add(EnumEmplacementToDraw.Milieu);
                            listRCs.Add(EnumEmplacementToDraw.Gauche);
                            break;
                        // Tirant is the only entity whose PrecontrainteP and RaideurK choose
                        // between Haut and Bas; Buton uses Droite, Milieu and Gauche, and
                        // AncrageLiaison uses Interieur and Exterieur.
                        case EnumDataToDraw.PrecontrainteP:
                            listRCs.Add(EnumEmplacementToDraw.Haut);
                            listRCs.Add(EnumEmplacementToDraw.Bas);
                            break;
                        case EnumDataToDraw.RaideurK:
                            listRCs.Add(EnumEmplacementToDraw.Haut);
                            listRCs.Add(EnumEmplacementToDraw.Bas);
                            break;
                        case EnumDataToDraw.Nom:
                            listRCs.Add(EnumEmplacementToDraw.Haut);
                            break;
                    }
                    break;
            }
            // The result is Sans followed by the options in the order added; for example,
            // Buton/CoteZa gives Sans, Droite, Milieu, Gauche.
            return listRCs;
        }
        #endregion Methods

        /// <summary>
        /// The enum data to draw.
        /// </summary>
        public enum EnumDataToDraw
        {
            /// <summary>
            /// Each member is a key in an inner dictionary; GetDatasToDraw4Entity decides which
            /// members apply to which entity.
            /// </summary>
            Cote,
            CotePiedTeteSection,
            CoteZpOuZaXpEtXa,
            CoteZ,
            CoteZa,
            /// <summary>
            /// CoteZh and CoteZt appear in no entity's list, so they are never seeded and
            /// GetEmplacementToDraw4EntityData returns an empty list for them.
            /// </summary>
            CoteZh,
            CoteZt,
            CoteZtEtZb,
            ForceF,
            MomentM,
            Nom,
            ParamSol,
            PrecontrainteP,
            RaideurEnRotationRr,
            RaideurK,
            RaideurSection,
            SurchargeQ,
            SurchargeQhtQhb,
        }

        /// <summary>
        /// The enum emplacement to draw.
        /// </summary>
        public enum EnumEmplacementToDraw
        {
            /// <summary>
            /// Sans is the value every seeded pair starts with and the first option offered for
            /// each allowed pair.
            /// </summary>
            Bas,
            Droite,
            Gauche,
            Haut,
            Milieu,
            Sans,
            Incline,
            Interieur,
            Exterieur,
        }

        /// <summary>
        /// The enum entity to draw.
        /// </summary>
        public enum EnumEntityToDraw
        {
            /// <summary>
            /// Values are implicitly numbered, so this declaration order is the order
            /// GetEntitiesToDraw returns and the constructor fills.
            /// </summary>
            Couche,
            Tirant,
            Buton,
            Moment,
            ChargeTrapezoidale,
            Surcharge,
            Encastrement,
            Nappe,
            Ecran,
            AncrageLiaison,
            ForceLineaire,
            GradientHydraulique,
            Dalle,
            Lierne,
            Poutre,
            /// <summary>
            /// EmptyEntity has no data list, so it never gets an entry in DrawSettings.
            /// </summary>
            EmptyEntity,
        }


        #region EventsImplementation
        /// <summary>
        /// Custom event when the data is updated.
        /// </summary>
        public event Action<DrawingSettings> Updated;

        
        /// <summary>
        /// Event that ensures updates to all linked Output before saving.
        /// </summary>
        public event Action<DrawingSettings> SaveTo;

        /// <summary>
        /// Event for auto unsubsribe.
        /// </summary>
        public event Action<DrawingSettings> ShallUnsubscribe;

        /// <summary>
        /// This event aims to update all listenners of the data before saving the result,
        /// then triggers the Updated event and notifies the parent project.
        /// </summary>
        public void OnNeedSaveTo(IEventSinkBase mySinkObject)
        {
            // SaveTo is invoked only when at least one listener is subscribed, like Updated
            // below. It runs first so
            // listeners can push their edits into DrawSettings before Updated reports the new
            // state.
            SaveTo?.Invoke(this);
            // Updated is raised whether or not SaveTo had subscribers; each event is skipped when
            // it has none.
            Updated?.Invoke(this);

            // ParentProject is not restored from XML, and of the constructors only the Project one
            // sets it, so it must be assigned before this runs or the call throws
            // NullReferenceException.
            ParentProject.FireProjectUpdatedEvent();
        }

        /// <summary>
        /// Remove listenner.
        /// </summary>
        /// <param name="mySinkObject"></param>
        /// <param name="mySourceType"></param>
        public void OnDies(IEventSinkBase mySinkObject, Type mySourceType)
        {
            // A null type matches any source; otherwise the check compares against the runtime
            // type of this instance, and any other type leaves every handler in place.
            if (mySourceType == null || mySourceType == GetType())
            {
                // Clearing the events removes every subscriber at once, not only the handlers of
                // mySinkObject.
                Updated = null;
                SaveTo = null;

                // ShallUnsubscribe is raised before it is cleared so its subscribers get one last
                // call; Updated and SaveTo are already empty by then.
                ShallUnsubscribe?.Invoke(this);
                ShallUnsubscribe = null;
            } 

        }
        #endregion
    }
}
