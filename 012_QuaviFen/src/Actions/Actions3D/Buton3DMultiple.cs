using QuaviFen.Actions.Enums;
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;
using QuaviFen.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace QuaviFen.Actions.Actions3D
{
    /// <summary>
    /// Action composite permettant de définir plusieurs boutons dans un seul bloc XML.
    /// Les phases Kspal généreront une action boutons 3D par ligne.
    /// </summary>
    public class Buton3DMultiple : KReaAction, IKReaActionMultiple
    {
        /// <summary>
        /// Type d'action Kspal à utiliser pour chaque ligne du bloc.
        /// </summary>
        public EnumActions TypeActions => EnumActions.ActionButon3D;

        /// <summary>
        /// Liste des boutons définis dans le bloc.
        /// </summary>
        public List<ActionButon3DMultipleLine> Lines { get; set; } = new List<ActionButon3DMultipleLine>();

        /// <summary>
        /// Constructeur sans paramètre
        /// </summary>
        public Buton3DMultiple()
        {
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="parentPhase">Phase parente</param>
        public Buton3DMultiple(Phase parentPhase)
        {
            // The per-phase constructor sets the composite type; each line is later expanded into
            // one action of TypeActions.
            TypeAction = EnumActions.Buton3DMultiple;
            ParentPhase = parentPhase;
            // A new block always starts with one empty line, so the editor has a row to fill in.
            if (Lines.Count == 0)
            {
                Lines.Add(new ActionButon3DMultipleLine(parentPhase));
            }
            ErrorMessages = new ErrorMessages();
        }

        /// <summary>
        /// Retourne la liste des actions 3D attendues par les moteurs Kspal.
        /// </summary>
        /// <returns>Liste des actions boutons 3D</returns>
        public List<ActionDesactivable> GetActions()
        {
            // Lines whose action is missing are skipped, so the engine receives one action per
            // usable line, in line order.
            return Lines.Where(line => line?.ButonAction != null)
                        .Select(line => (ActionDesactivable)line.ButonAction)
                        .ToList();
        }

        /// <summary>
        /// Retourne le nom de l'action 3D localisé
        /// </summary>
        /// <returns>Le nom localisé de l'action</returns>
        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }

        /// <summary>
        /// Effectue un check d'intégirté
        /// </summary>
        /// <returns>Vrai si c'est ok</returns>
        public override bool CheckIntegrity()
        {
            // Messages are rebuilt from scratch on every check, so stale errors from an earlier
            // pass never remain.
            ErrorMessages.Clear();
            bool result = true;
            // An empty or null list is repaired with one blank line instead of failing, so the
            // block is never left without rows.
            if (Lines == null || Lines.Count == 0)
            {
                Lines = new List<ActionButon3DMultipleLine> { new ActionButon3DMultipleLine(ParentPhase) };
            }

            foreach (ActionButon3DMultipleLine line in Lines)
            {
                // A line without an action makes the block invalid but adds no message of its own.
                if (line?.ButonAction == null)
                {
                    result = false;
                    continue;
                }

                if (!line.CheckIntegrity())
                {
                    result = false;
                    // Only the line's own messages are collected here, so the block shows the
                    // union of its lines' errors.
                    ErrorMessages.AddRange(line.ButonAction.ErrorMessages);
                }
            }

            return result;
        }

        /// <summary>
        /// Permet de transposer les valeurs dans les différentes unités d'affichage
        /// </summary>
        /// <param name="refValue">La valeur de référence sur laquelle se baser pour le choix des unités</param>
        public override void Transpose(double refValue)
        {
            // Null lines or actions are skipped, so unit transposition never throws on a partly
            // filled block.
            foreach (ActionButon3DMultipleLine line in Lines)
            {
                ActionButon3D action = line?.ButonAction;
                action?.Transpose(refValue);
            }
        }

        /// <summary>
        /// Permet de récupérer du texte décrivant les données d'une action (utilisé notamment pour l'impression et la synthèse des données de phase)
        /// </summary>
        /// <returns>La liste de string contenant les infos à imprimer</returns>
        public override List<string> GetStringToPrint(bool forElu)
        {
            // The header carries the block number; each valid line then appends its own printed
            // rows below it.
            List<string> stringToPrint = new List<string>
            {
                $"{GetLocalizedActionName()} (n°{NumeroAction})"
            };

            foreach (ActionButon3DMultipleLine line in Lines)
            {
                if (line?.ButonAction != null)
                {
                    stringToPrint.AddRange(line.GetStringToPrint());
                }
            }

            return stringToPrint;
        }

        /// <summary>
        /// En fonction du type d'action, Initialise les champs de l'action avec les string
        /// Utilisée notamment pour les actions groupées
        /// </summary>
        /// <param name="oLine">le descripteur de ligne</param>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
        }

        /// <summary>
        /// Retourne les boutons temporaires à dessiner dans la fenêtre Structure 3D.
        /// </summary>
        /// <returns>Liste des boutons de phase actifs et cohérents</returns>
        public List<ActionButon3D> GetDrawableButons()
        {
            // A line is drawn only if active, free of errors and currently passing its own check,
            // so disabled or broken lines stay hidden.
            return Lines.Where(line =>
                            line?.ButonAction != null &&
                            line.ButonAction.TypeActivation == EnumActiverDesactiver.Activer &&
                            !line.ButonAction.HasError &&
                            line.ButonAction.CheckIntegrity())
                        .Select(line => line.ButonAction)
                        .ToList();
        }

        /// <summary>
        /// Indique si au moins un bouton temporaire doit être dessiné dans la fenêtre Structure 3D.
        /// </summary>
        public bool HasDrawableButons => GetDrawableButons().Any();
    }
}
